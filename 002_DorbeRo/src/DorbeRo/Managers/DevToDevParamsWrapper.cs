/*
 * Fluent builder for DevToDev event parameters, backed by a DevToDevCustomParams that forwards
 * each value to the SDK object and keeps typed copies. EventParams simply returns the instance
 * made in the constructor; unlike the back-office wrapper, there is no refill step. Several
 * helpers leave a key out while a feature is inactive rather than sending 0, such as AddABData and
 * AddHillClimbData. A repeated key throws from the typed dictionary inside DevToDevCustomParams,
 * after the SDK object has already taken the value.
 */
using System.Linq;
using DorbeRo.Managers.Analytics;
using UnityEngine;
using Base.Managers;
using DefaultNamespace;
using DorbeRo.Traveling.WheelOfFortune;
using Locations = DorbeRo.Managers.Locations;

namespace DorbeRo.Managers
{
    public class DevToDevParamsWrapper
    {
        /// <summary>
        /// Assigned only in the constructor, so every chained call adds to the same parameter set.
        /// </summary>
        private DevToDevCustomParams _customEventParams;

        public DevToDevParamsWrapper()
        {
            _customEventParams = new DevToDevCustomParams(new DevToDev.CustomEventParams());
        }

        public DevToDevCustomParams EventParams
        {
            get
            {
                return _customEventParams;
            }
        }

        /// <summary>
        /// The compiler picks the overload from the argument's static type: an int literal goes
        /// here, while a float converts implicitly only to the double overload.
        /// </summary>
        public DevToDevParamsWrapper AddParam(string key, int value)
        {
            _customEventParams.AddParam(key, value);
            return this;
        }

        public DevToDevParamsWrapper AddParam(string key, long value)
        {
            _customEventParams.AddParam(key, value);
            return this;
        }

        public DevToDevParamsWrapper AddParam(string key, double value)
        {
            _customEventParams.AddParam(key, value);
            return this;
        }

        public DevToDevParamsWrapper AddParam(string key, string value)
        {
            _customEventParams.AddParam(key, value);
            return this;
        }

        public DevToDevParamsWrapper AddVersion()
        {
            // The application version string, sent as a string parameter.
            _customEventParams.AddParam("version", Application.version);
            return this;
        }

        public DevToDevParamsWrapper AddCDNRevision(ICDNManager cdnManager)
        {
            _customEventParams.AddParam("cdnRevision", cdnManager.CDNRevision);
            return this;
        }

        public DevToDevParamsWrapper AddIncreasedCurrentLevel(IPlayerManager playerManager)
        {
            // Sent as Level + 1 under user_level, while AddLastPlayedLevel sends Level itself
            // under "level".
            _customEventParams.AddParam("user_level", playerManager.Level + 1);
            return this;
        }

        public DevToDevParamsWrapper AddABData(IABTestManager abTestManager, ILastLevelResultManager _lastLevelResultManager)
        {
            // Adds nothing when no A/B test is active. Otherwise it sends the test id and group,
            // plus LevelType: the last level's AB type when the test was loaded, else "Basic".
            if (abTestManager.ActiveABTest != null)
            {
                _customEventParams.AddParam("ABTest", abTestManager.ActiveABTest.Id);
                _customEventParams.AddParam("Group", abTestManager.ActiveABTest.Group);
                if (abTestManager.ActiveABTest.WasLoaded)
                {
                    _customEventParams.AddParam("LevelType", _lastLevelResultManager.ABLevelType);
                }
                else
                {
                    _customEventParams.AddParam("LevelType", "Basic");
                }
            }

            return this;
        }

       
        public DevToDevParamsWrapper AddPurchaseSequenceNumber(IBankManager bankManager)
        {
            _customEventParams.AddParam("sequenceNumber", bankManager.PurchaseSequenceNumber);
            return this;
        }

        public DevToDevParamsWrapper AddPurchaseBundle(string purchaseBundle)
        {
            // Prepends the fixed package prefix unless the id already contains it anywhere.
            if (!purchaseBundle.Contains("com.dorbero.travelingblast."))
            {
                purchaseBundle = "com.dorbero.travelingblast." + purchaseBundle;
            }
            _customEventParams.AddParam("bundle", purchaseBundle);
            return this;
        }

        public DevToDevParamsWrapper AddCrownAvailability(ICrownRushManager crownRushManager)
        {
            AddParam("crown_available", crownRushManager.IsActive ? 1 : 0);
            return this;
        }

        public DevToDevParamsWrapper AddCrownLevel(ICrownRushManager crownRushManager)
        {
            // Sends 0 while crown rush is inactive.
            AddParam("crown_level", crownRushManager.IsActive ? crownRushManager.CurrentLevel : 0);
            return this;
        }

        public DevToDevParamsWrapper AddPreviousLocation(IBankManager bankManager, IMatch2AnalyticsManager match2AnalyticsManager)
        {
            var locations = bankManager.BankTransactionLocations;
            if (locations.Count > 0)
            {
                var lastLocation = locations.Last();
                if (lastLocation.Equals(Managers.BankTransactionLocations.NoMoreMoves.ToString()))
                {
                    // The suffix is UsedStep5 itself, with no + 1, so UsedStep5 = 2 gives
                    // "NoMoreMoves_2". The back-office wrapper gives "NoMoreMoves_3" for the same
                    // state.
                    lastLocation = $"{lastLocation}_{match2AnalyticsManager.UsedStep5}";
                }
                
                _customEventParams.AddParam("locationName", lastLocation);
            }

            return this;
        }

        public DevToDevParamsWrapper AddMap(Base.Managers.IGameStateManager gameStateManager)
        {
            // Decides the map from the game state, where the back-office wrapper asks the hill
            // climb manager.
            this._customEventParams.AddParam("Map", gameStateManager.Current == GameState.HillClimb ? "HillClimb" : "Main");
            return this;
        }

        public DevToDevParamsWrapper AddHillClimbData(global::Traveling.HillClimb.IHillClimbManager hillClimbManager)
        {
            // Adds both keys only while the event is active; otherwise neither key is present.
            // GetRemainingHours is passed without the int cast the back-office wrapper applies, so
            // the overload follows its return type.
            if (hillClimbManager.IsEventActive)
            {
                _customEventParams.AddParam("TBEvent_ID", hillClimbManager.EventId);
                _customEventParams.AddParam("TimeLeft", hillClimbManager.GetRemainingHours());
            }

            return this;
        }

        public DevToDevParamsWrapper AddLastPlayedLevel(IPlayerManager playerManager)
        {
            // Sends Level as it is, with no + 1.
            var level = playerManager.Level;
            _customEventParams.AddParam("level", level);
            return this;
        }
    }
}
