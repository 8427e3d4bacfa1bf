/*
 * HUD component that exposes where effects and the moves counter sit on screen, along with a
 * public list of goal entries. Initialized registers this instance with Match2Events. It runs only
 * when called, not from any Unity message.
 */
using System.Collections.Generic;
using Match2.Services;
using UnityEngine;
using UnityEngine.Serialization;

namespace Match2.Views
{
    public class ViewHud : MonoBehaviour
    {
        [SerializeField] 
        private GameObject _stepBonusEffect;
        [SerializeField]
        private Transform _transformTargetCreateEffect;
        [SerializeField] private Transform movesCountTransform;

        public List<GoalInfo> ListTarget = new List<GoalInfo>();

        public Transform TransformTargetCreateEffect => _transformTargetCreateEffect;

        public GameObject StepBonusEffect => _stepBonusEffect;

        public void Initialized()
        {
            Match2Events.SetHudView(this);
        }

        /// <summary>
        /// World position of the moves counter, reduced to x and y.
        /// </summary>
        public Vector2 MovesCountPosition => movesCountTransform.position;
    }
}
