/*
 * Carries the character animation type and the booster purchase callback that
 * LevelRetryBodyMediator reads in Mediate and passes to each booster item.
 */
using System;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace DorbeRo.Traveling.Windows
{
    public class LevelRetryBodyVO : BaseDataVO
    {
        public Action<GeneralItemId> boosterBuyClick;
        public CharacterAnimationType characterAnimationType;

        public LevelRetryBodyVO(CharacterAnimationType characterAnimationType, Action<GeneralItemId> boosterBuyClick)
        {
            this.characterAnimationType = characterAnimationType;
            this.boosterBuyClick = boosterBuyClick;
        }
    }
}
