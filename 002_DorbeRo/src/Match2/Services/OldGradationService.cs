/*
 * Keeps a per-entity snapshot of a gradation's remaining count so later code can read the earlier
 * value; entries are added once, overwritten only if present, read through a ref parameter and
 * removed on request.
 */
using System.Collections.Generic;

using MVC;

namespace Match2.Services {
    public class OldGradationService : BaseService {
        private Dictionary<GameEntity, int> _gradations = new Dictionary<GameEntity, int>();

        public OldGradationService() { }

        public void AddNewGradationItem(GameEntity item) {
            // A repeated add keeps the first snapshot rather than the current count.
            if (!_gradations.ContainsKey(item)) {
                _gradations.Add(item, item.gradation.RemainingCount);
            }
        }

        public void ResetGradation(GameEntity item, int value) {
            if (_gradations.ContainsKey(item)) {
                _gradations[item] = value;
            }
        }

        /// <summary>
        /// On a miss, logs an error and leaves oldGradation as the caller passed it.
        /// </summary>
        public bool GetOldGradation(GameEntity entity, ref int oldGradation) {
            if (_gradations.ContainsKey(entity)) {
                oldGradation = _gradations[entity];
                return true;
            } else {
                Log.Error("OldGradationService: GetOldGradation" + entity + "dont have gradation");
                return false;
            }
        }

        public void DeleteEntity(GameEntity item) {
            if (_gradations.ContainsKey(item)) {
                _gradations.Remove(item);
            }
        }

        public override void Dispose() { }
    }
}
