/*
 * A debug overlay that counts the BaseWindowView components, active or not, under the window
 * container and the popup container. It refreshes the count every _updateTime seconds of unscaled
 * time. It can be dragged through OnDown and OnMove. It saves the vSync count and target frame
 * rate on enable and writes them back on disable. SetWindowContainers must be called before the
 * first Update, because every count reads both containers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Debug
{
    [RequireComponent(typeof(RectTransform))]
    public class WindowCounter : MonoBehaviour
    {
        private const string FPS = " fps";
        private const string MB = " mb";
        private const string NAN = "0";
        private const string ZERO = "0.0%";

        private GameObject _windowsGameObject;
        private GameObject _popupGameObject;

        [SerializeField]
        private float _updateTime;
        [SerializeField]
        private UnityEngine.UI.Text _prefabCount;

        [SerializeField]
        private Text _windowRatingQueueInformation;
        [SerializeField]
        private Text _windowTempQueueInformation;

        private float _curTime;

        private int _vSync;
        private int _fpsTarget;

        private Vector2 _offsetPosition;
        private RectTransform _rectTransform;

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
        }

        private void OnEnable()
        {
            _vSync = QualitySettings.vSyncCount;
            _fpsTarget = Application.targetFrameRate;
        }

        private void OnDisable()
        {
            QualitySettings.vSyncCount = _vSync;
            Application.targetFrameRate = _fpsTarget;
        }

        private void Update()
        {
            // Example with _updateTime 0.5: the first frame finds _curTime at 0, resets it to 0.5
            // and counts. Later frames subtract their unscaled delta and return until it drops to
            // zero or below. With _updateTime 0, the count runs every frame.
            if (_updateTime != 0f)
            {
                if (_curTime > 0f)
                {
                    _curTime -= Time.unscaledDeltaTime;
                    return;
                }

                _curTime = _updateTime;
            }

            UpdateInstantiatedPrefabCount();
        }

        public void SetWindowContainers(GameObject windowContainer, GameObject popupContainer)
        {
            _windowsGameObject = windowContainer;
            _popupGameObject = popupContainer;
        }

        public void OnDown()
        {
            // Stores the gap between the panel and the pointer, so OnMove keeps the grab point
            // under the cursor. For example, a panel at (100, 50) and a pointer at (120, 60) give
            // an offset of (-20, -10).
            _offsetPosition = _rectTransform.anchoredPosition - (Vector2)Input.mousePosition;
        }

        public void OnUp()
        {
        }

        public void OnMove()
        {
            _rectTransform.anchoredPosition = _offsetPosition + (Vector2)Input.mousePosition;
        }

        void SetContext()
        {
        }

        void UpdateInstantiatedPrefabCount()
        {
            // Passing true includes inactive children, so hidden windows are counted too.
            int windowsCount = _windowsGameObject.GetComponentsInChildren<BaseWindowView>(true).Length;
            int popupCount = _popupGameObject.GetComponentsInChildren<BaseWindowView>(true).Length;
            int totalCount = windowsCount + popupCount;
            _prefabCount.text = "Windows:" + windowsCount + " Popup:" + popupCount + " Total:" + totalCount;
        }
    }
}
