/*
 * A Canvas component that takes its sorting layer and sorting order from a serialized enum value.
 * In Awake, the generic base first checks that T is an enum. It then reads the required Canvas and
 * sets the layer from the subclass's SortingLayerName and the order from the subclass's
 * SortingOrder. Each of the three subclasses fixes one layer and maps its own enum to a table of
 * orders. Both values are applied once in Awake and are not re-read afterwards.
 */
using System;
using System.Collections.Generic;
using Core;
using UnityEngine;

namespace Base.UI
{
    /// <summary>
    /// ExecuteInEditMode makes Awake run in the editor as well. RequireComponent guarantees that
    /// the GetComponent call in Awake finds a Canvas.
    /// </summary>
    [ExecuteInEditMode, RequireComponent(typeof(Canvas))]
    public abstract class UISubLayerOverride<T> : BehaviourComponent where T : struct, IConvertible
    {
        /// <summary>
        /// The enum value picked in the inspector; the subclasses use it as the key into their
        /// order tables.
        /// </summary>
        [SerializeField] private T _subLayer;

        private Canvas _canvas;

        public T SubLayer
        {
            get { return _subLayer; }
        }

        private void Awake()
        {
            // The struct and IConvertible constraints also admit types such as int, so the enum
            // rule can only be enforced at run time.
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }

            _canvas = gameObject.GetComponent<Canvas>();
            // The layer name is the enum member's name as text, so UISubLayer.UI_HUD gives the
            // sorting layer "UI_HUD".
            _canvas.sortingLayerName = SortingLayerName.ToString();
            _canvas.sortingOrder = SortingOrder;
        }

        protected abstract UISubLayer SortingLayerName { get; }
        protected abstract int SortingOrder { get; }
    }
    
    public class HudSubLayerOverride : UISubLayerOverride<HudSubLayer>
    {
        /// <summary>
        /// A value of SubLayer that has no entry here makes SortingOrder throw KeyNotFoundException
        /// during Awake. Within the HUD layer, InfoBubble (10) draws above Default (0).
        /// </summary>
        private readonly Dictionary<HudSubLayer, int> _sortingOrders = new Dictionary<HudSubLayer, int>
        {
            { HudSubLayer.Default, 0 },
            { HudSubLayer.InfoBubble, 10 },
        };

        protected override UISubLayer SortingLayerName
        {
            get { return UISubLayer.UI_HUD; }
        }

        protected override int SortingOrder
        {
            get { return _sortingOrders[SubLayer]; }
        }
    }
    
    public class PopupSubLayerOverride : UISubLayerOverride<PopupSubLayer>
    {
        private readonly Dictionary<PopupSubLayer, int> _sortingOrders = new Dictionary<PopupSubLayer, int>
        {
            { PopupSubLayer.Default, 0 },
            { PopupSubLayer.PopupWindowName, 10 },
        };

        protected override UISubLayer SortingLayerName
        {
            get { return UISubLayer.UI_POPUP; }
        }

        protected override int SortingOrder
        {
            get { return _sortingOrders[SubLayer]; }
        }
    }
    
    public class WindowsSubLayerOverride : UISubLayerOverride<WindowsSubLayer>
    {
        /// <summary>
        /// Higher orders draw on top within UI_WINDOWS. For example, Cards (10) sits below
        /// CardEffects (20), and InfoBubble (90) sits above everything else.
        /// </summary>
        private readonly Dictionary<WindowsSubLayer, int> _sortingOrders = new Dictionary<WindowsSubLayer, int>
        {
            { WindowsSubLayer.Default, 0 },
            { WindowsSubLayer.EmotionsPanel, 5 },
            { WindowsSubLayer.Cards, 10 },
            { WindowsSubLayer.CardEffects, 20 },
            { WindowsSubLayer.Bank, 30 },
            { WindowsSubLayer.Bubbles, 40 },
            { WindowsSubLayer.Smiles, 50 },
            { WindowsSubLayer.BetPanel, 60 },
            { WindowsSubLayer.MoneyBet, 70 },
            { WindowsSubLayer.ContextPokerMenu, 80 },
            { WindowsSubLayer.InfoBubble, 90 },
        };

        protected override UISubLayer SortingLayerName
        {
            get { return UISubLayer.UI_WINDOWS; }
        }

        protected override int SortingOrder
        {
            get { return _sortingOrders[SubLayer]; }
        }
    }
}
