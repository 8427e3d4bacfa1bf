/*
 * Holds a level goal's info together with an associated GameObject; it has no behaviour of its
 * own.
 */
using UnityEngine;

namespace Match2.Services
{
    public class GoalInfo
    {
        public LevelGoalInfo LevelGoalInfo;

        public GameObject obj;
    }
}
