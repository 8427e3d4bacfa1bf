/*
 * Asset for the daily bonus wheel: five WheelLot settings for jackpot, lives, coins, booster and
 * infinity booster, and the sprites shown for the prizes.
 */
using UnityEngine;

namespace TelreVex.MagicBakery{
	[CreateAssetMenu]
	public class DailyBonus : ScriptableObject {
        
        public WheelLot jackpotLot;
        public WheelLot livesLot;
        public WheelLot coinsLot;
        public WheelLot boosterLot;
        public WheelLot infinityBoosterLot;

        public Sprite jackpotImage;

        public Sprite eraserImage;
        public Sprite colorMagnetImage;
        public Sprite lineBoosterImage;
        public Sprite bombBoosterImage;
        public Sprite colorBombImage;

        public Sprite fillLivesImage;
        public Sprite infinityLivesImage;
        public Sprite coinImage;
    }
}
