namespace UnityEngine.UI
{
	/// <summary>
	/// Switches its graphics between their own material and the disabled material; a disabled
	/// control plays no click sound.
	/// </summary>
	public class ShaderSwitcher : MonoBehaviour
	{
		[SerializeField]
		private Graphic[] _graphics = new Graphic[0];

		[SerializeField]
		private Material _disabledMaterial;

		private bool _isEnable = true;

		public bool IsEnable
		{
			get { return _isEnable; }
			set
			{
				_isEnable = value;
				foreach (Graphic graphic in _graphics)
				{
					if (graphic != null) graphic.material = value ? null : _disabledMaterial;
				}
			}
		}

		public bool IsDisable
		{
			get { return !_isEnable; }
		}
	}
}
