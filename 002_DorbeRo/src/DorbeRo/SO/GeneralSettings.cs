/*
 * Inspector asset holding a level count, the reward item prefab and two episode objects.
 */
using UnityEngine;

namespace Dorbero.SO
{
    [CreateAssetMenu]
    public class GeneralSettings : ScriptableObject
    {
        public int LevelsCountInGame;

        public GameObject RewardItem;

        public GameObject Episode_2;
        public GameObject Episode_3;
    }
}
