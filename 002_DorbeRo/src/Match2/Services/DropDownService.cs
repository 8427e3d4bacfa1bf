/*
 * Checks cells against the level config's drop-down points and, for big drops, whether the cell
 * one row up matches an entry with index 1.
 */
using System.Linq;

using UnityEngine;

namespace Match2.Services {
    public class DropDownService : BaseService {
        public DropDownService() { }
        public bool IsDropDownPoint(Vector2Int position) {
            return _services.LevelConfig.GetDropDownPoints().Any(x => x.x == position.x && x.y == position.y);
        }
        public bool IsBigDropPoint(Vector2Int parentPos) {
            var bigDrops = _services.LevelConfig.GetBigDropDownPoint();
            // Vector2Int is a struct, so this shift stays local: (3,4) is tested as (3,5).
            parentPos.y += 1;
            return bigDrops.Any(x => x.matrix.x == parentPos.x && x.matrix.y == parentPos.y && x.index == 1);
        }
        public override void Dispose() { }
    }
}
