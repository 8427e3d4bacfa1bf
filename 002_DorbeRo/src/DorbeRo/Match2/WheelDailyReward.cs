/*
 * Value struct holding a day counter, a 64-bit expiry field and a use count.
 */
using UnityEngine;

namespace DorbeRo.Match2
{
    public struct WheelDailyReward
    {
        public int dailyDay;

        public long dailyTimeExp;

        public int numberOfUses;
    }
}
