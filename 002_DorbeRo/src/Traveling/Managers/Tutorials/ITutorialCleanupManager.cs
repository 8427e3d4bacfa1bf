/*
 * Registers buttons with an active flag, sprite renderers with a material, or other objects for
 * tutorial cleanup. It then cleans one item by Vector2 or by button, or all of them through
 * CleanUp.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Traveling.Managers.Tutorials
{
    public interface ITutorialCleanupManager
    {
        void AddForCleanup(Button item, bool active);
        void AddForCleanup(SpriteRenderer item, Material material);
        void AddForCleanup(object item);
        void CleanupItem(Vector2 matrix);
        void CleanupItem(Button item);
        void CleanUp();
    }
}
