/*
 * Applies a color compass blast to one board entity at a time. SetLightning spawns a lightning
 * effect toward a matching entity, and DestroyOrReplaceGradation applies the hit itself. Both
 * methods test the same eight cases with the same predicates: loose cells, two kinds of colored
 * ball, colored crates, and cages holding any of those four. DestroyOrReplaceGradation clears the
 * interactive and movable flags of hit cells and first-kind balls, so SetLightning must run first
 * for an entity, or those cases no longer match. Views come from the item view pool in the
 * inherited services.
 */
using System.Collections.Generic;
using Entitas;
using Match2.Data;
using UnityEngine;

namespace Match2.System
{
    public class ColorLogicLogic : BaseLogicSystem
    {
        public ColorLogicLogic()
        {
        }

        #region Public

        /// <summary>
        /// Holds no state of its own, so there is nothing to release.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// Adds at most one lightning object to temp per call. The cases test different element
        /// types, and the cage cases differ by child type, so no two can hold for the same entity.
        /// The caller owns temp and the instantiated objects, and nothing here destroys them.
        /// Example: a blue compass and a caged blue cell match only the first case and add one
        /// lightning.
        /// </summary>
        public void SetLightning(GameEntity colorCompass, GameEntity e, ColorItemView view, ref List<GameObject> temp)
        {
            // Caged items are matched by the child's stored type and color, with no interactive or
            // movable check on the cage.
            if (e.hasElementType && e.elementType.Value == ElementTypes.Cage && e.hasChild && e.child.Value.Type == ElementTypes.Cell
                && e.child.Value.Color == colorCompass.colorCompass.Value)
            {
                // Each effect is a fresh instance of the view's Test prefab. It is linked from the
                // compass view to the target's pooled view and is activated only after Init.
                GameObject lightning = UnityEngine.Object.Instantiate(view.Test);
                lightning.GetComponent<Lightning>().Init(view, _services.ItemViews.Pool.Get(e));
                lightning.SetActive(true);
                temp.Add(lightning);
            }

            // Loose cells read the Color component, guarded by hasColor, while the ball and crate
            // cases below read elementColor.
            if (e.hasElementType && e.elementType.Value == ElementTypes.Cell && e.isInteractive && e.isMovable &&
                e.hasColor && e.color.Value == colorCompass.colorCompass.Value)
            {
                GameObject lightning = UnityEngine.Object.Instantiate(view.Test);
                lightning.GetComponent<Lightning>().Init(view, _services.ItemViews.Pool.Get(e));
                lightning.SetActive(true);
                temp.Add(lightning);
            }

            if (e.hasElementType && e.elementType.Value == ElementTypes.ColoredBall
                                 && e.isInteractive && e.isMovable && e.elementColor.Value ==
                                 colorCompass.colorCompass.Value)
            {
                GameObject lightning = UnityEngine.Object.Instantiate(view.Test);
                lightning.GetComponent<Lightning>().Init(view, _services.ItemViews.Pool.Get(e));
                lightning.SetActive(true);
                temp.Add(lightning);
            }

            if (e.hasElementType && e.elementType.Value == ElementTypes.Cage && e.hasChild
                                 && e.child.Value.Type == ElementTypes.ColoredBall &&
                                 e.child.Value.Color == colorCompass.colorCompass.Value)
            {
                GameObject lightning = UnityEngine.Object.Instantiate(view.Test);
                lightning.GetComponent<Lightning>().Init(view, _services.ItemViews.Pool.Get(e));
                lightning.SetActive(true);
                temp.Add(lightning);
            }

            if (e.hasElementType && e.elementType.Value == ElementTypes.ColoredBall2
                                 && e.isInteractive && e.isMovable && e.elementColor.Value ==
                                 colorCompass.colorCompass.Value)
            {
                GameObject lightning = UnityEngine.Object.Instantiate(view.Test);
                lightning.GetComponent<Lightning>().Init(view, _services.ItemViews.Pool.Get(e));
                lightning.SetActive(true);
                temp.Add(lightning);
            }

            if (e.hasElementType && e.elementType.Value == ElementTypes.Cage && e.hasChild
                                 && e.child.Value.Type == ElementTypes.ColoredBall2 &&
                                 e.child.Value.Color == colorCompass.colorCompass.Value)
            {
                GameObject lightning = UnityEngine.Object.Instantiate(view.Test);
                lightning.GetComponent<Lightning>().Init(view, _services.ItemViews.Pool.Get(e));
                lightning.SetActive(true);
                temp.Add(lightning);
            }

            if (e.hasElementType && e.elementType.Value == ElementTypes.Cage && e.hasChild
                                 && e.child.Value.Type == ElementTypes.ColoredCrate &&
                                 e.child.Value.Color == colorCompass.colorCompass.Value)
            {
                GameObject lightning = UnityEngine.Object.Instantiate(view.Test);
                lightning.GetComponent<Lightning>().Init(view, _services.ItemViews.Pool.Get(e));
                lightning.SetActive(true);
                temp.Add(lightning);
            }

            // Colored crates only need to be interactive, so a crate that is not movable still
            // gets an effect.
            if (e.hasElementType && e.elementType.Value == ElementTypes.ColoredCrate
                                 && e.isInteractive && e.elementColor.Value ==
                                 colorCompass.colorCompass.Value)
            {
                GameObject lightning = UnityEngine.Object.Instantiate(view.Test);
                lightning.GetComponent<Lightning>().Init(view, _services.ItemViews.Pool.Get(e));
                lightning.SetActive(true);
                temp.Add(lightning);
            }
        }

        /// <summary>
        /// Applies the compass hit to e using the same case split as SetLightning. Cells and
        /// first-kind colored balls are locked and sent to the ColorPowerUp collision animation,
        /// while cages and the other items lose one gradation step. The gradation cases read
        /// e.gradation, so e must carry that component. Example: a caged red ball with
        /// RemainingCount 3 under a red compass is replaced with 2.
        /// </summary>
        public void DestroyOrReplaceGradation(GameEntity colorCompass, GameEntity e)
        {
            if (e.hasElementType && e.elementType.Value == ElementTypes.Cage && e.hasChild && e.child.Value.Type == ElementTypes.Cell
                && e.child.Value.Color == colorCompass.colorCompass.Value)
            {
                // Replacing rather than editing the component lets systems that watch Gradation
                // see the new count.
                e.ReplaceGradation(e.gradation.RemainingCount - 1);
            }

            if (e.hasElementType && e.elementType.Value == ElementTypes.Cell
                                 && e.isInteractive && e.isMovable && e.hasColor && e.color.Value ==
                                 colorCompass.colorCompass.Value)
            {
                // Clearing interactive and movable keeps the cell out of later matches and moves.
                // For a cell, the new CollisionAnimation is what CubeCollisionAnimationSystem
                // reacts to.
                e.isInteractive = false;
                e.isMovable = false;
                e.ReplaceCollisionAnimation(TypeCollision.ColorPowerUp);
            }

            if (e.hasElementType && e.elementType.Value == ElementTypes.ColoredBall
                                 && e.isInteractive && e.isMovable && e.elementColor.Value ==
                                 colorCompass.colorCompass.Value)
            {
                e.isInteractive = false;
                e.isMovable = false;
                e.ReplaceCollisionAnimation(TypeCollision.ColorPowerUp);
            }

            if (e.hasElementType && e.elementType.Value == ElementTypes.Cage && e.hasChild
                                 && e.child.Value.Type == ElementTypes.ColoredBall
                                 && e.child.Value.Color == colorCompass.colorCompass.Value)
            {
                e.ReplaceGradation(e.gradation.RemainingCount - 1);
            }

            if (e.hasElementType && e.elementType.Value == ElementTypes.ColoredBall2
                                 && e.isInteractive && e.isMovable && e.elementColor.Value ==
                                 colorCompass.colorCompass.Value)
            {
                // A second-kind colored ball is not locked here; it only loses one gradation step.
                e.ReplaceGradation(e.gradation.RemainingCount - 1);
            }

            if (e.hasElementType && e.elementType.Value == ElementTypes.Cage && e.hasChild
                                 && e.child.Value.Type == ElementTypes.ColoredBall2
                                 && e.child.Value.Color == colorCompass.colorCompass.Value)
            {
                e.ReplaceGradation(e.gradation.RemainingCount - 1);
            }

            if (e.hasElementType && e.elementType.Value == ElementTypes.Cage && e.hasChild
                                 && e.child.Value.Type == ElementTypes.ColoredCrate &&
                                 e.child.Value.Color == colorCompass.colorCompass.Value)
            {
                e.ReplaceGradation(e.gradation.RemainingCount - 1);
            }

            if (e.hasElementType && e.elementType.Value == ElementTypes.ColoredCrate
                                 && e.isInteractive && e.elementColor.Value ==
                                 colorCompass.colorCompass.Value)
            {
                e.ReplaceGradation(e.gradation.RemainingCount - 1);
            }
        }

        #endregion
    }
}
