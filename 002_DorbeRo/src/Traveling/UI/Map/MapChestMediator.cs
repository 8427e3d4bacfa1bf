/*
 * Applies a chest model to its view: an animation start offset, a sprite chosen by chest type, and
 * visibility that ends once the chest is opened.
 */
using Traveling.Managers.Map;
using Traveling.UI.Map.Core;
using DorbeRo.Enums;

namespace Traveling.UI.Map
{
    public class MapChestMediator : IMapNodeMediator
    {
        private MapChestView View;
        private MapChest Model;

        /// <summary>
        /// The casts throw if the view or model is not a chest; the fields keep this pair for the
        /// helper methods.
        /// </summary>
        public void Update(object view, object model)
        {
            View = (MapChestView) view;
            Model = (MapChest) model;

            View.AnimationOffset = Model.AnimationOffset;
            
            SetSprite();
            SetVisible();
        }

        public void UnMediate()
        {
        }

        /// <summary>
        /// A chest type other than these three keeps the sprite already shown.
        /// </summary>
        private void SetSprite()
        {
            if (Model.Type == ChestType.TreasureGold)
            {
                View.Sprite = View.GoldenSprite;
            }
            if (Model.Type == ChestType.TreasureSilver)
            {
                View.Sprite = View.SilverSprite;
            }
            if (Model.Type == ChestType.TreasureWood)
            {
                View.Sprite = View.WoodSprite;
            }
        }

        private void SetVisible()
        {
            View.RendererEnabled = Model.State != MapChest.States.Opened;
        }
    }
}
