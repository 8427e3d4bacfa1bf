/*
 * HUD mediator that fills the version label once in Mediate, joining the application version and
 * the game data's bundle version with a dot.
 */
using Base.UI;
using Injection;
using UnityEngine;
using DorbeRo.Managers;

namespace Traveling.UI.Map.Cheats
{
    public class VersionMediator : BaseHudMediator<VersionView>
    {
        [Inject]
        private IGameManager _gameManager;

        public override void Mediate(object value)
        {
           base.Mediate(value);
           Target._version.text = "ver. " + Application.version + "." + _gameManager.AppData.BundleVersion;
        }
    }
}
