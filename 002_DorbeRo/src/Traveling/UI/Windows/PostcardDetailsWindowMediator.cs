/*
 * Shows one postcard at full size with its title and lets the player share it. Mediate loads the
 * full sprite by the upper-cased file name of the card's resource id. UpdateLocales finds the
 * title key through the map meta. A share click downloads the card image from the server, writes
 * it as a PNG to the temporary cache and passes it to the native share sheet. Click handlers are
 * attached only between ShowEnd and HideStart.
 */
using System;
using System.IO;
using System.Linq;
using BestHTTP;
using Base.Managers;
using CustomDebugLogger;
using Injection;
using Traveling.Managers.Map;
using UnityEngine;
using DorbeRo.Constants;
using DorbeRo.Enums;
using DorbeRo.Managers;

namespace Traveling.UI.Windows
{
    public class PostcardDetailsWindowMediator : BaseWindowMediator<PostcardDetailsWindowView, PostcardDetailsWindowData>
    {
        [Inject]
        private ISpriteManager _spriteManager;

        [Inject]
        private INetworkManager _networkManager;
        
        [Inject]
        private ISoundManager _soundManager;

        [Inject]
        private IMapMetaManager _mapMetaManager;

        [Inject]
        private IMapProgressManager _mapProgressManager;

        public override void Mediate(object value)
        {
            base.Mediate(value);

            // A card with no full resource id keeps whatever sprite the view already has.
            if (Data.Meta.FullCardResourceId != null)
            {
                string postcardName = Path.GetFileNameWithoutExtension(Data.Meta.FullCardResourceId).ToUpper();
                Target.FullAsyncSprite = _spriteManager.GetSprite(postcardName);
            }
        }

        protected override void UpdateLocales()
        {
            base.UpdateLocales();

            // Finds the episode that holds this info point, then the point itself. An info point
            // that belongs to no episode leaves episode null.
            MapEpisodeMeta episode = _mapMetaManager.EpisodesMeta.Find(e => e.InfoPoints.Any(p => p.Id == Data.Meta.InfoPointId));
            MapInfoPointMeta infoPointMeta = episode.InfoPoints.Find(p => p.Id == Data.Meta.InfoPointId);

            string firstFact = infoPointMeta.Facts.First();
            // The title key shares the prefix of the fact keys: a first fact "ABC_FACT_1" gives
            // the prefix "ABC_" and the title key "ABC_TITLE". The first fact must contain FACT_1,
            // because IndexOf returns -1 otherwise and Remove throws.
            string infoPointPrefix = firstFact.Remove(firstFact.IndexOf("FACT_1", StringComparison.Ordinal));
            string titleLocaleId = $"{infoPointPrefix}TITLE";
            
            Target.TitleText = LocalizationManager.Localize(titleLocaleId, LocalesCategory.InfoPoints);
            Target.ShareText = LocalizationManager.Localize("Share");
        }

        public override void ShowEnd()
        {
            base.ShowEnd();
            // Handlers attach after the show animation and detach at the start of hiding, so
            // clicks during either animation reach nothing.
            Target.ShareClickedSignal += OnShareClickedCallback;
            Target.Back += OnBackClick;
        }

        public override void HideStart()
        {
            base.HideStart();
            Target.ShareClickedSignal -= OnShareClickedCallback;
            Target.Back -= OnBackClick;
        }

        private void OnShareClickedCallback()
        {
            // Without a connection the click does nothing and the button stays enabled.
            if (!_networkManager.IsInternetAvailable)
            {
                return;
            }
            
            // The button stays disabled until the request callback re-enables it in either branch,
            // which blocks repeat shares during a download.
            Target.ShareButtonInteractable = false;
            
            // Unlike in Mediate, the name keeps its case here. It forms both the server file name
            // and the cached file name.
            string postcardName = Path.GetFileNameWithoutExtension(Data.Meta.FullCardResourceId);
            Uri remotePostcardUri = ConstructRemotePostcardUri(postcardName);
            LoadPostcardFromServerAndShare(remotePostcardUri.ToString(), postcardName);
        }

        private void LoadPostcardFromServerAndShare(string uri, string postcardName)
        {
            HTTPRequest request = new HTTPRequest(new Uri(uri), HTTPMethods.Get, (originalRequest, response) =>
            {
                switch (originalRequest.State)
                {
                    case HTTPRequestStates.Finished:
                        Texture2D texture = Target.FullAsyncSprite.Sprite.texture;
                        // LoadImage replaces the texture's size and contents with the decoded
                        // image, so the initial square size only serves to construct it.
                        Texture2D temp = new Texture2D(texture.width, texture.width);
                        temp.LoadImage(response.Data);
                        // Writes to the app's temporary cache under the postcard name, overwriting
                        // any earlier copy of the same card.
                        string path = Path.Combine(Application.temporaryCachePath, postcardName + ".png");
                        File.WriteAllBytes(path, temp.EncodeToPNG());

                        NativeShare share = new NativeShare();
                        share.SetTitle("Enjoy Traveling Blast!")
                            .SetText("Enjoy Traveling Blast!")
                            .AddFile(path)
                            .Share();

                        Target.ShareButtonInteractable = true;
                        break;
                    default:
                        // Any state other than Finished logs the response message, if there is
                        // one, and restores the button.
                        DebugLogger.E($"Cannot Load postcard image from server : {response?.Message}");
                        Target.ShareButtonInteractable = true;
                        break;
                }
            });
            request.Send();
        }

        private void OnBackClick()
        {
            _soundManager.Play(AudioNames.TapButtonSound, 1, false);
            Back(false);
        }

        /// <summary>
        /// Appends the name and ".png" to the server's postcards path constant.
        /// </summary>
        private Uri ConstructRemotePostcardUri(string postcardName) => new Uri(ServerConstants.POSTCARDS_PATH + postcardName + ".png");
    }
}
