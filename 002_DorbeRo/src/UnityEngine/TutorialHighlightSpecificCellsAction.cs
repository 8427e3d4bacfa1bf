/*
 * Clears the clickable cells through the match bridge. When isGrey is set, it also greys every
 * field element except the listed cells. It walks matrix positions 0 to 8 in both directions and
 * skips the listed cells. For every other existing element, it records each sprite renderer's
 * material with the cleanup manager and swaps in the gray material. Renderers on GameObjects whose
 * name contains "shine" keep their material.
 */
using System;
using System.Collections.Generic;
using Match2;
using Traveling.UI.Components;
using DorbeRo.Managers;
using DorbeRo.Tutorial;

namespace UnityEngine
{
    public class TutorialHighlightSpecificCellsAction : TutorialAction
    {
        [Injection.Inject]
        private TutorialCameraComponent _tutorialCameraComponent;
        
        [Injection.Inject]
        private IMatch2Bridge _match2Bridge;
        
        private readonly List<Vector2> _cells;
        private readonly bool _isGrey;

        public TutorialHighlightSpecificCellsAction(List<Vector2> cells, bool isGrey = true)
        {
            _cells = cells;
            _isGrey = isGrey;
        }

        public override bool Do()
        {
            _match2Bridge.TutorialEnableClickCells(new List<Vector2>());
            if (_isGrey)
            {
                // A copy is consumed so each listed cell is removed once matched; this shortens
                // later searches and leaves _cells untouched.
                List<Vector2> canClick = new List<Vector2>(_cells);

                for (int x = 0; x <= 8; x++)//пробегаемся all горизонтали
                {
                    for (int y = 0; y <= 8; y++)//пробегаемся all вертикали
                    {
                        // Once every listed cell has been matched, the search is skipped for all
                        // remaining positions.
                        if (canClick.Count > 0)
                        {
                            // Cells match by exact equality with the integer loop values, so (3,
                            // 4) matches only x 3 and y 4, and a cell with a fractional coordinate
                            // never matches.
                            int cellIndex = canClick.FindIndex(c => c.x == x && c.y == y);
                            if (cellIndex >= 0)
                            {
                                canClick.RemoveAt(cellIndex);
                                continue;
                            }
                        }

                        GameObject gameObject = Match2Events.GetGameObjectElementByMatrixPos(x, y);

                        if (!gameObject)
                            continue;

                        SpriteRenderer[] spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();

                        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
                        {
                            if (spriteRenderer.gameObject.name.Contains("shine"))
                                continue;
                            
                            _tutorialCleanupManager.AddForCleanup(spriteRenderer, spriteRenderer.material);
                            spriteRenderer.material = _tutorialCameraComponent.GrayMaterial;
                        }
                    }
                }
            }

            return true;
        }
    }
}
