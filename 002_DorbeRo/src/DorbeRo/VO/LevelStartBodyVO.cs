/*
 * Holds the character animation type and the booster purchase callback. LevelStartBodyMediator
 * reads the first in Show and gives the second to each booster item.
 */
using System;
using DorbeRo.Enums;
using DorbeRo.Managers;

namespace DorbeRo.VO
{
    public class LevelStartBodyVO : BaseDataVO
    {
        public Action<GeneralItemId> BoosterBuyClick;
        public CharacterAnimationType CharcterAnimationType;

        public LevelStartBodyVO(CharacterAnimationType characterAnimationType, Action<GeneralItemId> boosterBuyClick)
        {
            CharcterAnimationType = characterAnimationType;
            BoosterBuyClick = boosterBuyClick;
        }
    }
}
