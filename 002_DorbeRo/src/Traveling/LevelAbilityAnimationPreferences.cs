/*
 * An asset of timing and motion values for the level-ability jump. It holds a far set and a near
 * set of duration, power and ease, chosen by comparing the jump distance with jumpDistanceLimit.
 * It also holds three delays, plus a target offset and scale applied at the end of the jump. All
 * values are read through read-only properties, as the apply and finalize tasks do.
 */
using DG.Tweening;
using Match2.Data.LevelAbilities;
using UnityEngine;

namespace Traveling
{
    [CreateAssetMenu(menuName = "Data/Match2/LevelAbilityAnimationPreferences", fileName = "LevelAbilityAnimationPreferences")]
    public class LevelAbilityAnimationPreferences : ScriptableObject
    {
        [SerializeField] private float jumpFarDuration = 1f;
        [SerializeField] private float jumpFarPower =  4f;
        [SerializeField] private Ease  jumpFarEase = Ease.InOutSine;

        [Space]
        [SerializeField] private float jumpNearDuration = 0.5f;
        [SerializeField] private float jumpNearPower =  2f;
        [SerializeField] private Ease  jumpNearEase = Ease.InOutSine;

        [Space]
        [SerializeField] private float _jumpInitialDelay = 0.8f;
        [SerializeField] private float _jumpBeforeDownDelay = 0.2f;
        [SerializeField] private float _jumpFinalizeDelay = 0.8f;

        [Space]
        [SerializeField] private float jumpDistanceLimit = 2f;

        [Space]
        [SerializeField] private Vector3 _jumpTargetPositionOffset = new Vector3(0f, -0.15f, 0f);
        [SerializeField] private Vector3 _jumpTargetScale = Vector3.one * 0.8f;

        public float JumpInitialDelay => _jumpInitialDelay;
        public float JumpBeforeDownDelay => _jumpBeforeDownDelay;
        public float JumpFinalizeDelay => _jumpFinalizeDelay;

        public float JumpFarPower  => jumpFarPower;
        public Ease  JumpFarEase   => jumpFarEase;
        public float JumpFarDuration => jumpFarDuration;

        public float JumpNearDuration  => jumpNearDuration;
        public float JumpNearPower => jumpNearPower;
        public Ease  JumpNearEase  => jumpNearEase;

        public float JumpDistanceLimit => jumpDistanceLimit;

        public Vector3 JumpTargetPositionOffset => _jumpTargetPositionOffset;
        public Vector3 JumpTargetScale => _jumpTargetScale;
    }
}
