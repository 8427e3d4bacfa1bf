/*
 * Shows a box of sweets holding up to six coloured lamps, each a pooled LampItemView placed in a
 * slot container chosen by lamp count. One SetItems overload stores lamps by colour in Lamps,
 * which BoxOfSweetsFinalizationSystem uses to find and remove a lamp by colour; the other overload
 * adds lamps that share one sprite to SameLamps. The Order override keeps every lamp's icon and
 * destroy effect in step with the box's own sorting order.
 */
using System.Collections.Generic;
using Match2.Data;
using Base.UI.Pool;
using System;
using Match2.Utilities;
using UnityEngine;

namespace Match2.Views
{
    public class BoxOfSweetsView : BaseItemView
    {
        /// <summary>
        /// Slot lists indexed by lamp count. The list for n lamps needs at least n containers,
        /// since lamp i goes into container i.
        /// </summary>
        [SerializeField]
        private List<ContainerData> _1ItemContainers;
        [SerializeField]
        private List<ContainerData> _2ItemContainers;
        [SerializeField]
        private List<ContainerData> _3ItemContainers;
        [SerializeField]
        private List<ContainerData> _4ItemContainers;
        [SerializeField]
        private List<ContainerData> _5ItemContainers;
        [SerializeField]
        private List<ContainerData> _6ItemContainers;
        [SerializeField]
        private ComponentPoolFactory _itemFactory;

        private readonly Dictionary<ElementColors, LampItemView> _collection = new Dictionary<ElementColors, LampItemView>();
        private readonly List<LampItemView> _sameCollection = new List<LampItemView>();
        
        public Dictionary<ElementColors, LampItemView> Lamps => _collection;

        public List<LampItemView> SameLamps => _sameCollection;

        public void SetItems(Dictionary<ElementColors, Sprite> items)
        {
            _collection.Clear();
            // items.Count must be 1 to 6, because any other count returns null before the indexing
            // below.
            var containers = GetContainer(items.Count);

            var index = 0;
            // Lamps take containers in the dictionary's enumeration order.
            foreach (var kvp in items)
            {
                var container = containers[index];
                var item = _itemFactory.Get<LampItemView>();
                item.Icon = kvp.Value;
                item.transform.SetParent(container.transform, false);
                item.transform.localPosition = Vector3.zero;
                // The icon sits the container's offset above the box, so box order 30 with offset
                // 2 gives 32. The offset is kept so that Order can apply it again.
                item.IconOrder = Order + container.OrderDelta;
                item.OrderDelta = container.OrderDelta;
                item.DestroyEffectColor = DestroyColorUtil.GetDestroyColor(kvp.Key);
                item.DestroyEffectOrder = Order;
                _collection.Add(kvp.Key, item);
                index++;
            }
        }

        /// <summary>
        /// Places count lamps that share one colour and sprite, and collects them in SameLamps
        /// rather than Lamps.
        /// </summary>
        public void SetItems(ElementColors color, Sprite sprite, int count)
        {
            _collection.Clear();
            var containers = GetContainer(count);

            for (int i = 0; i < count; i++)
            {
                var container = containers[i];
                var item = _itemFactory.Get<LampItemView>();
                item.Icon = sprite;
                item.transform.SetParent(container.transform, false);
                item.transform.localPosition = Vector3.zero;
                item.IconOrder = Order - container.OrderDelta;
                item.OrderDelta = container.OrderDelta;
                item.DestroyEffectColor = DestroyColorUtil.GetDestroyColor(color);
                item.DestroyEffectOrder = Order;
                _sameCollection.Add(item);
            }
        }

        /// <summary>
        /// Returns null for any count outside 1 to 6.
        /// </summary>
        private List<ContainerData> GetContainer(int itemsConts)
        {
            switch(itemsConts)
            {
                case 1:
                    return _1ItemContainers;
                case 2:
                    return _2ItemContainers;
                case 3:
                    return _3ItemContainers;
                case 4:
                    return _4ItemContainers;
                case 5:
                    return _5ItemContainers;
                case 6:
                    return _6ItemContainers;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Does not call the base setter, so the cached child renderers are not shifted. Instead
        /// each lamp is placed again from its stored offset: value 3 gives the box 30, and a lamp
        /// with offset 2 gets 32.
        /// </summary>
        public override int Order
        {
            get
            {
                return _spriteRenderer.sortingOrder;
            }
            set
            {
                var currentOrder = value * _deltaOrderInlayer;
                _spriteRenderer.sortingOrder = currentOrder;
                foreach (var kvp in _collection)
                {
                    var el = kvp.Value;
                    el.DestroyEffectOrder = currentOrder;
                    el.IconOrder = currentOrder + el.OrderDelta;
                }

                foreach (var el in _sameCollection)
                {
                    el.DestroyEffectOrder = currentOrder;
                    el.IconOrder = currentOrder + el.OrderDelta;
                }
            }
        }
    }

    /// <summary>
    /// Slot placeholder whose only data is the sorting offset, set in the inspector, for lamps
    /// placed in it.
    /// </summary>
    public class ContainerData : MonoBehaviour
    {
        [SerializeField]
        private int _orderDelta;

        public int OrderDelta => _orderDelta;
    }
}
