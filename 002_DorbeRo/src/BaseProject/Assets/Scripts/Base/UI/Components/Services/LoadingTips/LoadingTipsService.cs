/*
 * Picks the tip to show on the loading screen when a level starts and returns its display data
 * from a fixed table. GetLoadingData calls GetLevelStartLoadingTip. That method first filters a
 * fresh copy of the table's keys by player level, then chooses by the selected Match2 index:
 * indexes 0 to 3 have fixed tips, and any other index gets the level-ability tip or a random key
 * from the filtered list. Any exception during the choice falls back to the logo entry.
 */
using BaseProject.Assets.Scripts.Base.UI.Components.Services;

using Injection;

using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using DorbeRo.Managers;
using DorbeRo.UI.Windows;

namespace BaseProject.Assets.Scripts.Base.UI.Components.Services.LoadingTips
{
    public class LoadingTipsService : ILoadingTipsService
    {
        [Inject] private ILocalDataManager _localDataManager;
        [Inject] private IMatch2Bridge _match2Bridge;
        [Inject] private IPlayerManager _playerManager;

        /// <summary>
        /// Each key equals its entry's loadingTip. Only GAMELOGO has enableDecor false, and only
        /// TIP_ROCKET_ROTATES carries an additionalTip. Every string GetLevelStartLoadingTip can
        /// return is a key here, so the lookup in GetLoadingData finds an entry.
        /// </summary>
        private Dictionary<string, LoadingWindowData> _loadingDataList = new Dictionary<string, LoadingWindowData>
        {
            {
                "GAMELOGO",
                new LoadingWindowData
                {
                    loadingTip = "GAMELOGO",
                    enableDecor = false,
                    additionalTip = string.Empty
                }
            },
            {
                "TIP_BOMB",
                new LoadingWindowData
                {
                    loadingTip = "TIP_BOMB",
                    enableDecor = true,
                    additionalTip = string.Empty
                }
            },
            {
                "TIP_COMPAS",
                new LoadingWindowData
                {
                    loadingTip = "TIP_COMPAS",
                    enableDecor = true,
                    additionalTip = string.Empty
                }
            },
            {
                "TIP_MIX_BOMBS",
                new LoadingWindowData
                {
                    loadingTip = "TIP_MIX_BOMBS",
                    enableDecor = true,
                    additionalTip = string.Empty
                }
            },
            {
                "TIP_ROCKET",
                new LoadingWindowData
                {
                    loadingTip = "TIP_ROCKET",
                    enableDecor = true,
                    additionalTip = string.Empty
                }
            },
            {
                "TIP_ROCKET_ROTATES",
                new LoadingWindowData
                {
                    loadingTip = "TIP_ROCKET_ROTATES",
                    enableDecor = true,
                    additionalTip = "RocketRotationTip"
                }
            },
            {
                "TIP_LEVEL_ABILITY",
                new LoadingWindowData
                {
                    loadingTip = "TIP_LEVEL_ABILITY",
                    enableDecor = true,
                    additionalTip = string.Empty
                }
            }
        };

        public LoadingTipsService()
        {
        }

        public LoadingWindowData GetLoadingData()
        {
            string loadingTipKey = "GAMELOGO";

            try
            {
                // Any exception thrown while choosing, for example from a null injected manager or
                // config, leaves the GAMELOGO default in place.
                loadingTipKey = GetLevelStartLoadingTip();
            }
            catch (System.Exception)
            {
            }
            return _loadingDataList[loadingTipKey];
        }


        public string GetLevelStartLoadingTip()
        {
            // ToList copies the keys, so the filtering below never removes entries from the table
            // itself.
            var loadingTipsKeyList = _loadingDataList.Keys.ToList();
            ValidateRandomTipsList(loadingTipsKeyList);

            switch (_match2Bridge.Match2SelectedIndex)
            {
                case 0:
                    return "GAMELOGO";

                case 1:
                    return "TIP_ROCKET";

                case 2:
                    return "TIP_BOMB";

                case 3:
                    return "TIP_COMPAS";

                default:
                    // Reached for any index other than 0 to 3. The ability tip needs the player's
                    // level to be at least levelAbilityTutorial and the selected index to equal
                    // it. For example, with levelAbilityTutorial 10 and level 12, index 10 gives
                    // TIP_LEVEL_ABILITY, while index 11 falls to a random pick.
                    if (_playerManager.Level >= _localDataManager.Config.levelAbilityTutorial && _match2Bridge.Match2SelectedIndex == _localDataManager.Config.levelAbilityTutorial)
                    {
                        return "TIP_LEVEL_ABILITY";
                    }
                    else
                    {
                        // UnityEngine.Random.Range with ints excludes the upper bound, so every
                        // filtered key can be picked. For example, at level 5 with
                        // levelAbilityTutorial 10, GAMELOGO and TIP_LEVEL_ABILITY are both removed
                        // and the pick is one of the five remaining tips.
                        return loadingTipsKeyList[Random.Range(0, loadingTipsKeyList.Count)];
                    }
            }
        }

        /// <summary>
        /// Edits the passed list in place. Remove on an absent key does nothing, and the
        /// level-ability key is added only if it is missing, so no key appears twice.
        /// </summary>
        private void ValidateRandomTipsList(List<string> keysList)
        {
            // game logo only once
            if (_playerManager.Level > 1)
            {
                keysList.Remove("GAMELOGO");
            }

            // level ability only from the tutorial level
            if (_playerManager.Level < _localDataManager.Config.levelAbilityTutorial)
            {
                keysList.Remove("TIP_LEVEL_ABILITY");
            }
            else if (!keysList.Contains("TIP_LEVEL_ABILITY"))
            {
                // recover list
                keysList.Add("TIP_LEVEL_ABILITY");
            }
        }
    }
}
