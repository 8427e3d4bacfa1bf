/*
 * A board service whose collect-effect method takes a start point and does nothing, with an empty
 * Dispose.
 */
using DG.Tweening;

using Match2.Data;
using Match2.Tasks;
using Match2.Views;

using MVC;

using UnityEngine;

namespace Match2.Services {
    public class GeneratorService : BaseService {
        public GeneratorService() { }

        public void PlayCollectEfect(Vector2 startPoint) {
        }

        public override void Dispose() { }
    }
}
