/*
 * Star chest HUD view: it shows the progress slider and text, the open button and the shine
 * effect, and drives a chest Animator through Pending and Ready bools. Open and Close switch
 * between the ready and pending looks and remember the flags so OnEnable can reapply them.
 * AchieveStar punches the chest root and briefly flashes a star effect through a DOTween sequence.
 * Both the chest button and the open button feed one click listener list exposed as Click.
 */
namespace DorbeRo.UI.HUD
{
    using Base.UI;
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using Base.UI;
    using TMPro;
    using DG.Tweening;
    using NaughtyAttributes;

    public class StarChestPanelView : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Parameter names are hashed once and reused for every SetBool.
        /// </summary>
        private static readonly int PendingKey = Animator.StringToHash("Pending");
        private static readonly int ReadyKey = Animator.StringToHash("Ready");

        [SerializeField, Required, BoxGroup("Chest Instance Properties")]
        private Animator _chestAnimator;

        [SerializeField, Required, BoxGroup("Control")]
        private ButtonBehaviour _button;

        [SerializeField, Required, BoxGroup("Control")]
        private ButtonLabel _openButton;

        [SerializeField, Required, BoxGroup("Control")]
        private GameObject _progressGameObject;

        [SerializeField, Required, BoxGroup("Control")]
        private SliderOverride _progressSlider;

        [SerializeField, Required, BoxGroup("Control")]
        private TextOverride _progressSliderText;

        [SerializeField, Required, BoxGroup("Control")]
        private GameObject _starGameObject;

        [SerializeField, Required, BoxGroup("Effects")]
        private GameObject _shineEffect;

        [SerializeField, Required, BoxGroup("Effects")]
        private GameObject _starPunchEffect;

        /// <summary>
        /// _sequence holds the latest star effect sequence, and _tweener holds the latest chest
        /// punch.
        /// </summary>
        private Sequence _sequence;
        private Tweener _tweener;

        /// <summary>
        /// Shared by _button and _openButton, so a click on either raises Click.
        /// </summary>
        private readonly OneListener _clickListener = new OneListener();


        [SerializeField, BoxGroup("Chest Animation Properties")]
        private float _delayBeforeChestOpen = 0.5f;

        [SerializeField, BoxGroup("Chest Animation Properties")]
        private Vector3 _chestPunchDirections = new Vector3(0.2f, 0.2f, 0.2f);

        [SerializeField, BoxGroup("Chest Animation Properties")]
        private float _chestPunchDuration = 0.3f;

        [SerializeField, Required, BoxGroup("Chest Instance Properties")]
        private Transform _chestRoot;
        #endregion
        #region Public Properties
        public event Action Click
        {
            add { _clickListener.Add(value); }
            remove { _clickListener.Remove(value); }
        }

        #endregion

        #region Private Propertirs

        /// <summary>
        /// Last state chosen by Open or Close; both flags stay false until one of those runs.
        /// </summary>
        private bool IsPending { get; set; }
        private bool IsReady { get; set; }

        #endregion

        #region Monobehaviour Implementation
        private void OnEnable()
        {
            UIUtils.AddClickListener(_button, _clickListener);
            UIUtils.AddClickListener(_openButton, _clickListener);

            // Reapplies the remembered state each time the view is enabled, so the animator
            // matches the last Open or Close.
            _chestAnimator.SetBool(ReadyKey, IsReady);
            _chestAnimator.SetBool(PendingKey, IsPending);
        }

        private void OnDisable()
        {
            UIUtils.RemoveClickListener(_button, _clickListener);
            UIUtils.RemoveClickListener(_openButton, _clickListener);

            // Stops the star effect sequence, so its pending callbacks do not run after the view
            // is disabled.
            _sequence.Kill();
        }
        #endregion

        #region Public Implementation
        /// <summary>
        /// Open and Close always set Ready and Pending as opposites; before either has run, both
        /// are false.
        /// </summary>
        public void Open()
        {
            IsPending = false;
            IsReady = true;

            _chestAnimator.SetBool(ReadyKey, IsReady);
            _chestAnimator.SetBool(PendingKey, IsPending);

            ShowShineffect = true;
            ShowProgress = false;
            ShowOpenButton = true;
        }

        public void Close()
        {
            IsPending = true;
            IsReady = false;

            _chestAnimator.SetBool(ReadyKey, IsReady);
            _chestAnimator.SetBool(PendingKey, IsPending);

            ShowShineffect = false;
            ShowProgress = true;
            ShowOpenButton = false;
        }

        public void AchieveStar()
        {
            if (_chestRoot == null)
                return;

            // A punch still playing is completed first, which returns the scale to rest, so a new
            // punch does not start from a half-scaled chest.
            if (_tweener != null && _tweener.IsPlaying())
            {
                _tweener.Complete();
                _tweener = null;
            }

            // The 10 is the punch vibrato.
            _tweener = _chestRoot.DOPunchScale(_chestPunchDirections, _chestPunchDuration, 10);

            // With the default 0.3 s punch, the effect turns on after about 0.02 s and turns off
            // 0.3 s after that, matching the punch length.
            TemporaryActivateObject(_starPunchEffect, 0.01f, _chestPunchDuration);
        }

        #endregion

        /// <summary>
        /// Builds a sequence of three delayed calls run one after another: an empty wait of delay,
        /// a second wait of delay that activates item, and a wait of duration that deactivates it.
        /// Each call replaces _sequence with the new sequence.
        /// </summary>
        private void TemporaryActivateObject(GameObject item, float delay, float duration)
        {
            _sequence = DOTween.Sequence();

            _sequence.Append(DOVirtual.DelayedCall(delay, () => { }));
            _sequence.Append(DOVirtual.DelayedCall(delay, () =>
            {
                // Unity's bool check on an object also skips an item that has been destroyed in
                // the meantime.
                if (item)
                {
                    item.SetActive(true);
                }
            }));
            _sequence.Append(DOVirtual.DelayedCall(duration, () =>
            {
                if (item)
                {
                    item.SetActive(false);
                }
            }));
        }

        #region Properties

        public string SliderText
        {
            set { _progressSliderText.text = value; }
        }
        
        public float SliderValue
        {
            set { _progressSlider.ValueInstant = value; }
        }

        public string OpenButtonText
        {
            set { _openButton.Text = value; }
        }

        public bool ShowOpenButton
        {
            set { _openButton.gameObject.SetActive(value); }
        }

        public bool ShowProgress
        {
            set { _progressGameObject.SetActive(value); }
        }

        public bool ShowShineffect
        {
            set { _shineEffect.SetActive(value); }
        }
        /// <summary>
        /// World position and RectTransform size of the star icon, read fresh on each access.
        /// </summary>
        public Vector3 StarPosition => _starGameObject.transform.position;
        public Vector3 SizeDelta => _starGameObject.GetComponent<RectTransform>().sizeDelta;

        #endregion
    }
}
