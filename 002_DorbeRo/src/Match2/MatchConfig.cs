/*
 * Maps each power-up to a min and max pair and an enabled flag: 5 to 6 for the line power-up, 7 to
 * 8 for the radial bomb, and 9 or more for the color compass. DisablePowerupsCombination first
 * re-enables every entry and then disables the listed ones. Each call therefore replaces the
 * previous selection: calling with RadialBomb and then with LinePowerUp leaves only LinePowerUp
 * disabled.
 */
using System.Collections.Generic;

namespace Match2
{
    public class MatchConfig
    {
        public readonly Dictionary<PowerUp, MatchSetting> Powerups = new Dictionary<PowerUp, MatchSetting>
        {
            {
                PowerUp.LinePowerUp,
                new MatchSetting(5, 6, true)
            },
            {
                PowerUp.RadialBomb,
                new MatchSetting(7, 8, true)
            },
            {
                PowerUp.ColorCompass,
                new MatchSetting(9, int.MaxValue, true)
            }
        };

        public MatchConfig()
        {
            
        }

        public void DisablePowerupsCombination(List<PowerUp> powerUps)
        {
            ResetDisabled();
            
            foreach (KeyValuePair<PowerUp,MatchSetting> powerup in Powerups)
                if (powerUps.Contains(powerup.Key))
                    powerup.Value.enabled = false;
        }

        private void ResetDisabled()
        {
            foreach (KeyValuePair<PowerUp,MatchSetting> powerup in Powerups)
                powerup.Value.enabled = true;
        }

        public class MatchSetting
        {
            public int min;
            public int max;
            public bool enabled;

            public MatchSetting(int min, int max, bool enabled)
            {
                this.min = min;
                this.max = max;
                this.enabled = enabled;
            }
        }
    }
}
