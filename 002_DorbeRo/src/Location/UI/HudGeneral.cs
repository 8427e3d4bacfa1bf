/*
 * Mediator and view components for the general HUD. The view exposes three serialized sub-views,
 * and the mediator attaches a settings-button handler when shown and detaches it when hidden; the
 * handler only logs a warning.
 */
using UnityEngine;
using UnityEngine.UI;
using Base.UI;

namespace Location.UI
{
    public class HudGeneralMediator : BaseHudMediator<HudGeneralView>
    {
		
        [Injection.Inject]
        Base.Managers.IGameStateManager _stateManager;

        public override void Show()
        {
            base.Show();

            // Each Show adds the listener and each Hide removes it, so Show and Hide must
            // alternate to keep exactly one handler attached.
            this.Target.BottomView.SettingsButton.onClick.AddListener(OnSettingsClick);
        }

        public override void Hide()
        {
            base.Hide();
            this.Target.BottomView.SettingsButton.onClick.RemoveListener(OnSettingsClick);
        }

        void OnSettingsClick()
        {
            Debug.LogWarning("SETTINGSCLICK");
        }
    }

    public class HudGeneralView : MonoBehaviour
    {
        public HudGeneralLeftView LeftView { get { return _leftView; } }
        public HudGeneralRightView RightView { get { return _rightView; } }
        public HudGeneralBottomView BottomView { get { return _bottomView; } }

        /// <summary>
        /// Assigned in the Unity inspector; the matching public properties return null until it is
        /// set.
        /// </summary>
        [SerializeField]
        HudGeneralLeftView _leftView;
        [SerializeField]
        HudGeneralRightView _rightView;
        [SerializeField]
        HudGeneralBottomView _bottomView;
    }

    public class HudGeneralLeftView : MonoBehaviour
    {

    }

    public class HudGeneralRightView : MonoBehaviour
    {

    }

    public class HudGeneralBottomView : MonoBehaviour
    {
        public ButtonBehaviour SettingsButton { get { return _settingsButton; } }

        [SerializeField]
        ButtonBehaviour _settingsButton;
    
    }
}
