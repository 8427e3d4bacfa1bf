/*
 * Data for one booster slot: which item it is, the callback a tap on an empty slot invokes, and
 * the delay in seconds before the attract-attention animation.
 */
namespace DorbeRo.VO
{
    using System;

    using DorbeRo.Enums;

    public class BoosterItemVO : BaseDataVO
    {
        public GeneralItemId Item;
        public Action<GeneralItemId> BuyClick;
        public float AttractAnimationDelay;
        public BoosterItemVO(GeneralItemId item, Action<GeneralItemId> buyClick, float attractAnimationDelay)
        {
            Item = item;
            BuyClick = buyClick;
            AttractAnimationDelay = attractAnimationDelay;
        }
    }
}
