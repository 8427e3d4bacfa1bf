/*
 * Slides a UI element out and back when MapController raises OnVisibleUI, over 0.5 seconds each
 * way.
 */
using DG.Tweening;
using UnityEngine;
using TelreVex.Map;

public class VisibleUI : MonoBehaviour
{
	[SerializeField]
	private HideTo _hideSide;

	private RectTransform _rt;
	private Vector3 _visiblePosition;

	void OnEnable()
	{
		MapController.OnVisibleUI += Visible;
	}

	void OnDisable()
	{
		MapController.OnVisibleUI -= Visible;
	}

	void Start()
	{
		_rt = gameObject.GetComponent<RectTransform>();
		// The position at Start is taken as the shown position.
		_visiblePosition = _rt.anchoredPosition3D;
	}

	private void Visible(bool show)
    {
		if(show)
        {
			Show();
        }
        else
        {
			Hide();
        }

    }

	private void Show()
    {
		_rt.DOAnchorPos3D(_visiblePosition, 0.5f);
    }

	private void Hide()
    {
        switch (_hideSide)
        {
		// Down and right leave the element where it is.
		case HideTo.down:
			break;
		case HideTo.top:
			// Top moves the element up by its own height.
			_rt.DOAnchorPos3D(new Vector3(_visiblePosition.x, _visiblePosition.y + _rt.sizeDelta.y, _visiblePosition.z), 0.5f);
			break;
		case HideTo.right:
			break;
		case HideTo.left:
			_rt.DOAnchorPos3D(new Vector3(_visiblePosition.x - _rt.sizeDelta.x, _visiblePosition.y, _visiblePosition.z), 0.5f);
			break;
		default:
			break;
		}
	}

}
