/*
 * Greys out the whole game field for a tutorial step. It first passes an empty list of clickable
 * cells to the match bridge. It then walks matrix positions 0 to 8 in both directions. For each
 * existing element, it swaps the material of every sprite renderer for the tutorial camera's gray
 * material, recording the old material with the cleanup manager.
 */
using System.Collections.Generic;
using MVC.Managers;
using DorbeRo.Managers;
using Match2;
using Tasks;
using Traveling.UI.Components;
using UnityEngine;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialDisableCellsAction : TutorialAction
    {
        [Injection.Inject]
        private TutorialCameraComponent _tutorialCameraComponent;

        [Injection.Inject]
        private IMatch2Bridge _match2Bridge;

        public TutorialDisableCellsAction()
        {
        }

        public override bool Do()
        {
            _match2Bridge.TutorialEnableClickCells(new List<Vector2>());

            // Both bounds are inclusive, so 9 × 9 = 81 positions are visited.
            for (int x = 0; x <= 8; x++)
            {
                //пробегаемся all вертикали
                for (int y = 0; y <= 8; y++)
                {
                    GameObject gameObject = Match2Events.GetGameObjectElementByMatrixPos(x, y);

                    // Positions with no element are skipped.
                    if (!gameObject)
                        continue;

                    SpriteRenderer[] spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();

                    foreach (SpriteRenderer spriteRenderer in spriteRenderers)
                    {
                        // The material is registered before the swap, so the cleanup manager holds
                        // it as it was.
                        _tutorialCleanupManager.AddForCleanup(spriteRenderer, spriteRenderer.material);
                        spriteRenderer.material = _tutorialCameraComponent.GrayMaterial;
                    }
                }
            }

            return true;
        }
    }
}
