/*
 * Extends Button with an enabled flag that shows a separate disabled object rather than touching
 * interactable, and resets its optional animator on disable.
 */
namespace UnityEngine.UI
{
	using Base;

    public class ButtonBehaviour : Button
    {
		[SerializeField] protected Animator _animator;
		[Space]
		[SerializeField] private GameObject _goDisabledObject;
		private bool _isEnabled = true;

		new public ButtonClickedEvent onClick 
		{ 
			get 
			{ 
				return base.onClick; 
			} 
			set 
			{ 
				base.onClick = value; 
			}
		}

        public virtual bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                // Shows the disabled object exactly when the flag is false; it must be assigned
                // before this setter runs.
                _goDisabledObject.SetActive(!value);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            
            if(null == _animator)
                return; 

            _animator.Rebind();
        }
    }
}
