/*
 * Drives a prize wheel: RunWheel builds the lots on demand and starts spinning, FixedUpdate
 * accelerates the Rigidbody2D drum while isRunning and, after StopWheel, slows it so it lands on
 * the winner's 45-degree sector. Speed, target and path fields are shared between the two
 * FixedUpdate branches, so the slowdown starts from whatever speed the spin reached.
 * WheelStoppedSpinning fires when the drum settles, and ShowReward pops up reward lots and calls
 * back once every pop-in tween has finished. ClearWheel and ForceQuit destroy all lots so the next
 * run rebuilds them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using CustomDebugLogger;

public class WheelView : MonoBehaviour
{
    [SerializeField] private Animator _animator;
    [SerializeField] private Rigidbody2D _wheelTrommel;

    [SerializeField] Transform[] _lotsHolders;
    [SerializeField] private Image[] _masks;
    [SerializeField] private TrommelSpinData _spinData;

    private List<WheelLot> _lots = new List<WheelLot>();

    private int _winnerIndex;
    private float _currentAngle;
    /// <summary>
    /// Starts with an empty handler so it can be invoked with no subscribers without a null check.
    /// </summary>
    public event Action WheelStoppedSpinning = () => {};
    public bool isRunning { get; private set; }

    private float CIRCLE_ANGLES = 360;
    private float SLOWDOWND_COEFICIENT = 100.0f;

    private string JACKPOT_TRIGGER = "Jackpot";
    private string SPIN_TRIGGER = "Spin";

    private int _animatedRewardsCount = 0;

    /// <summary>
    /// Translucent black with alpha 200/255, used to dim the wheel through the masks.
    /// </summary>
    private Color ACTIVE_MASK_COLOR = new Color(0.0f, 0.0f, 0.0f, 200.0f / 255.0f);

    /// <summary>
    /// Motion state shared by FixedUpdate's running and slowdown branches; speed is the number of
    /// degrees taken off the drum's rotation each physics step.
    /// </summary>
    float currentSpeed;
    float targetAngle;
    float pathLeft;
    float initPathLength;
    float initSpeed;
    float rotationTimeToForceStop;

    /// <summary>
    /// Speed grows by 1.5 per second of physics time up to 2 degrees per step, so from rest it
    /// reaches full speed in about 1.33 seconds.
    /// </summary>
    float acceleration = 1.5f;
    float maxSpeed = 2.0f;

    bool slowDown = false;
    
    public void SetWaiting()
    {
        SetMaskActivity(true, 1);
    }

    /// <summary>
    /// Lots are only built when the list is empty, so after ClearWheel the next run reloads the
    /// jackpot and prizes from GameManager; any running coroutine is stopped before the spin
    /// coroutine restarts.
    /// </summary>
    public void RunWheel(int winnerLotIndex)
    {
        isRunning = true;
        slowDown = false;
        _winnerIndex = winnerLotIndex;
        _currentAngle = 0;
        ResetRigitbody();
        SetMaskActivity(false, 0);
        if (_lots.Count == 0)
        {
            InitializeJackpot(GameManager.Instance.wheelOfFortune.jackpot);
            InitializePrizes(GameManager.Instance.wheelOfFortune.prizes);
        }
        StopAllCoroutines();
        StartCoroutine(RunningWheel());
    }

    /// <summary>
    /// Also destroys the reward lots added by ShowReward, since they share the list.
    /// </summary>
    public void ClearWheel()
    {
        for(int i = 0; i < _lots.Count; i++)
        {
            _lots[i].DOKill();
            DestroyImmediate(_lots[i].gameObject);
        }
        _animator.SetBool(JACKPOT_TRIGGER, false);
        _lots.Clear();
    }

    /// <summary>
    /// Switches FixedUpdate to the slowdown branch and restarts the seven-second force-stop timer.
    /// </summary>
    public void StopWheel()
    {
        isRunning = false;
        slowDown = true;
        rotationTimeToForceStop = 0;
    }

    public void ForceQuit()
    {
        StopAllCoroutines();
        ClearWheel();
    }

    #region Private methods

    /// <summary>
    /// Tweens every mask to dimmed or clear over time seconds; a time of 0 applies the colour at
    /// once.
    /// </summary>
    private void SetMaskActivity(bool isActive, float time)
    {
        for(int i = 0; i < _masks.Length;i++)
        {
            _masks[i].DOColor(isActive ? ACTIVE_MASK_COLOR : Color.clear, time);
        }
    }
    /// <summary>
    /// The jackpot always takes holder 0 and list index 0, so a winner index of 0 means the
    /// jackpot.
    /// </summary>
    void InitializeJackpot(WheelOfFortuneJackpot jackpot)
    {
        WheelLot tmpLot = Instantiate(WheelOfFortuneController.Instance.GetLotPrefab(jackpot.prizeId));
        tmpLot.transform.SetParent(_lotsHolders[0]);
        tmpLot.rect.anchoredPosition3D = Vector3.zero;
        tmpLot.rect.localScale = Vector3.one;
        tmpLot.rect.localRotation = Quaternion.identity;
        tmpLot.Initialize(WheelOfFortuneController.Instance.GetLotSprite(jackpot.prizeId), jackpot.value, jackpot.count, 0);
        _lots.Add(tmpLot);
    }

    /// <summary>
    /// Prize i - 1 goes into holder i, which keeps the lot index equal to the holder index;
    /// _lotsHolders needs prizes.Length + 1 entries.
    /// </summary>
    void InitializePrizes(WheelOfFortunePrize[] prizes)
    {
        for (int i = 1; i <= prizes.Length; i++)
        {
            WheelLot tmpLot = Instantiate(WheelOfFortuneController.Instance.GetLotPrefab(prizes[i - 1].prizeId));
            tmpLot.transform.SetParent(_lotsHolders[i]);
            tmpLot.rect.anchoredPosition3D = Vector3.zero;
            tmpLot.rect.localScale = Vector3.one;
            tmpLot.rect.localRotation = Quaternion.identity;
            tmpLot.Initialize(WheelOfFortuneController.Instance.GetLotSprite(prizes[i - 1].prizeId), prizes[i - 1].value, prizes[i - 1].count, 0);
            _lots.Add(tmpLot);
        }
    }

    /// <summary>
    /// Each lot scales up from zero over one second, and the fifth lot (i == 4) is taken out of the
    /// layout and centred 50 units below the parent's middle. Shown lots join _lots, and the
    /// jackpot animation starts only when the last spin's winner was index 0.
    /// </summary>
    public void ShowReward(WheelOfFortuneLot[] prizes, Transform parentForRewards, float prizeSize, Action onEndShow = null)
    {
        if(prizes == null || prizes.Length == 0)
        {
            DebugLogger.E("There is no prizes to show", LogColor.red, LogTags.none);
            return; 
        }
        SetMaskActivity(true, 1);
        _animatedRewardsCount = 0;
        for (int i = 0; i < prizes.Length; i++)
        {
            WheelLot tmpLot = Instantiate(WheelOfFortuneController.Instance.GetLotPrefab(prizes[i].prizeId));
            tmpLot.transform.SetParent(parentForRewards.transform);
            tmpLot.rect.localScale = Vector3.zero;
            tmpLot.Initialize(WheelOfFortuneController.Instance.GetLotSprite(prizes[i].prizeId), prizes[i].value, prizes[i].count, prizeSize);
            tmpLot.transform.DOScale(Vector3.one, 1).OnComplete(() => OnCompleteRewardAnimation(prizes.Length, onEndShow));
            tmpLot.layuot.ignoreLayout = i == 4;
            if (tmpLot.layuot.ignoreLayout)
            {
                tmpLot.rect.anchorMin = new Vector2(0.5f, 0.5f);
                tmpLot.rect.anchorMax = new Vector2(0.5f, 0.5f);
                tmpLot.rect.anchoredPosition = new Vector2(0, -50);
            }
            if (prizes[i].prizeId == 15 || prizes[i].prizeId == 16 || prizes[i].prizeId == 17)
            {
                UnlimBoosterLot tmpBoost = tmpLot.GetComponent<UnlimBoosterLot>();
                tmpBoost.SetRewardParams();
            }
            _lots.Add(tmpLot);
        }

        _animator.SetBool(SPIN_TRIGGER, false);
        if (_winnerIndex == 0)
        {
            _animator.SetBool(JACKPOT_TRIGGER, true);
        }
    }

    /// <summary>
    /// Counts finished pop-in tweens; onEnd runs once the count reaches totalCount, so with three
    /// prizes only the third completion calls it.
    /// </summary>
    void OnCompleteRewardAnimation(int totalCount, Action onEnd)
    {
        _animatedRewardsCount++;
        if (_animatedRewardsCount < totalCount)
            return;

        if (onEnd != null)
            onEnd();
    }

    /// <summary>
    /// Switches the animator from the jackpot state to the spin state; the drag reset runs one
    /// frame later.
    /// </summary>
    private IEnumerator RunningWheel()
    {
        _animator.SetBool(JACKPOT_TRIGGER, false);
        _animator.SetBool(SPIN_TRIGGER, true);
        yield return null;
        _wheelTrommel.drag = 0;
        _wheelTrommel.drag = 0;
        _wheelTrommel.drag = 0;
    }

    /// <summary>
    /// Eight equal 45-degree sectors, so winner 3 gives a target of 135 degrees.
    /// </summary>
    private float GetTargetRotation()
    {
        float angles = CIRCLE_ANGLES / 8;
        float target = _winnerIndex * angles;
        return target;
    }

    private void ResetRigitbody()
    {
        _wheelTrommel.rotation = 0;
        _wheelTrommel.drag = 0;
    }

    /// <summary>
    /// Rotation is reduced by currentSpeed each physics step, so the drum turns toward negative
    /// angles in both branches.
    /// </summary>
    void FixedUpdate()
    {
        if (isRunning)
        {
            currentSpeed += acceleration * Time.fixedDeltaTime;
            currentSpeed = Mathf.Clamp(currentSpeed, maxSpeed * (-1), maxSpeed);
            // Zeroing these while running lets the first slowdown step capture a fresh starting
            // path and speed.
            initPathLength = 0;
            rotationTimeToForceStop = 0;
        }

        else if (slowDown)
        {
            // The C# remainder keeps the sign, so for a negatively rotated drum curRot lies
            // between -360 and 0.
            float curRot = _wheelTrommel.rotation % 360;
            targetAngle = GetTargetRotation();

            // Example: a target of 135 and a curRot of -100 give pathLeft = 135 - 360 + 100 =
            // -125.
            pathLeft = targetAngle - 360 - curRot;
            if (initPathLength == 0)
            {
                initPathLength = pathLeft;
                initSpeed = currentSpeed;
            }

            rotationTimeToForceStop += Time.fixedDeltaTime;

            // Fraction of the initial path still remaining; speed scales linearly with it, so the
            // drum eases in toward the target.
            float procentLeftToRotate = pathLeft / initPathLength;

            currentSpeed = Mathf.Abs(initSpeed * procentLeftToRotate);
            currentSpeed = Mathf.Clamp(currentSpeed, 0, maxSpeed);

            // Stops once within 2% of the initial path or after 7 seconds of slowdown; the event
            // fires before the rotation snaps to the target angle.
            if (Mathf.Abs(procentLeftToRotate) <= 0.02f || rotationTimeToForceStop > 7)
            {
                WheelStoppedSpinning();
                currentSpeed = 0;
                _wheelTrommel.rotation = targetAngle;
                slowDown = false;
            }
        }

        _wheelTrommel.rotation += currentSpeed * (-1);
    }

    #endregion
}
