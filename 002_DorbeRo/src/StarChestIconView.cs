/*
 * View for the star chest icon. Init creates the chest model from a prototype under _chestRoot and
 * hides the effects. StarChestController sets the count properties and calls Bind to refresh the
 * counter text and slider. Open and Close switch between the progress bar and the open button,
 * AchieveStar plays a punch with a short flash, and a click raises the static OnClickedEvent.
 */
using System;
using DG.Tweening;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StarChestIconView : MonoBehaviour
{
	[BoxGroup("Chest Instance Properties")]
	[Required]
	[SerializeField] private GameObject _chestPrototype;
	
	[BoxGroup("Chest Instance Properties")]
	[SerializeField] private float _chestScale;
	
	[BoxGroup("Chest Instance Properties")]
	[Required]
	[SerializeField] private Transform _chestRoot;
	
	[BoxGroup("Control")]
	[Required]
	[SerializeField] private GameObject _progress;
	
	[BoxGroup("Control")]
	[Required]
	[SerializeField] private Slider _progressSlider;
	
	[BoxGroup("Control")]
	[Required]
	[SerializeField] private GameObject _openButton;

	[BoxGroup("Control")]
	[Required]
	[SerializeField] private TextMeshProUGUI _starsCounterText;
	
	[BoxGroup("Control")]
	[Required]
	[SerializeField] private GameObject _starObject;
	
	[BoxGroup("Chest Animation Properties")]
	[SerializeField] private float _delayBeforeChestOpen = 0.5f;
	
	[BoxGroup("Chest Animation Properties")]
	[SerializeField] private Vector3 _chestPunchDirections = new Vector3(0.2f, 0.2f, 0.2f);
	
	[BoxGroup("Chest Animation Properties")]
	[SerializeField] private float _chestPunchDuration = 0.1f;
	
	[BoxGroup("Effects")]
	[Required]
	[SerializeField] private GameObject _starPunchEffect;
	
	[BoxGroup("Effects")]
	[Required]
	[SerializeField] private GameObject _shineEffect;

	/// <summary>
	/// Filled by StarChestController before each Bind; the view does not read progress for these
	/// numbers.
	/// </summary>
	public int StarsMinCount { get; set; }
	public int StarsCount { get; set; }
	public int StarsToAchieve { get; set; }
	public int StarsNeeded { get; set; }
	public Vector3 StarPosition => _starObject.transform.position;
	
	private IChestView _chestView;
	
	/// <summary>
	/// Starts with an empty handler, so Invoke does not throw when no listener is attached.
	/// </summary>
	public static event Action OnClickedEvent = () => { };

	
	public void Init()
	{
		CreateChest();
		
		_shineEffect.SetActive(false);
		_starPunchEffect.SetActive(false);

		// On level 0 the progress bar is forced on; on other levels it keeps the active state it
		// was saved with in the scene.
		if (PlayerProgressManager.Instance.progress.currentLevel == 0)
		{
			_progress.SetActive(true);
		}
	}

	public void DeInit()
	{
		DestroyChest();
	}

	public void Bind()
	{
		UpdateProgress();
	}
	
	private void UpdateProgress()
	{
		int starsCount = StarsCount;
		int starsNeeded = StarsNeeded;

		_starsCounterText.text = $"{starsCount.ToString()}/{starsNeeded.ToString()}";
		_progressSlider.maxValue = starsNeeded + StarsMinCount;
		// A zero count leaves the slider empty; otherwise the minimum offset is added. Example: 5
		// of 20 with a minimum of 7 gives 12/27.
		_progressSlider.value = starsCount == 0 ? 0 : starsCount + StarsMinCount;
	}
	
	public void AchieveStar()
	{
		// Punch with vibrato 10 and elasticity 1 over _chestPunchDuration.
		_chestRoot.DOPunchScale(_chestPunchDirections, _chestPunchDuration, 10, 1f);
		// The effect turns on about 0.02 s later and turns off after the punch duration.
		TemporaryActivateObject(_starPunchEffect, 0.01f, _chestPunchDuration);
	}

	public void Open(bool isContinious)
	{
		// The chest's In and Idle run only after _delayBeforeChestOpen. The null check covers
		// DeInit clearing _chestView during that wait.
		DOVirtual.DelayedCall(_delayBeforeChestOpen, () =>
		{
			if (_chestView == null)
			{
				CustomDebugLogger.DebugLogger.D("ChestView is null!", CustomDebugLogger.LogColor.red);
				return;
			}

			_chestView.In(true);
			_chestView.Idle();
		});
		
		_shineEffect.SetActive(true);
		_progress.SetActive(false);
		_openButton.SetActive(true);
	}

	public void Close()
	{
		_chestView.In(true);

		_shineEffect.SetActive(false);
		_progress.SetActive(true);
		_openButton.SetActive(false);
	}

	public void OnButtonClick()
	{
		// Clearing the flag lets StarChestController send the chest-ready analytics event again
		// the next time the chest fills.
		GeneralPlayerPrefs.StarChestAnalyticSended = false;
		OnClickedEvent.Invoke();
	}

	private void CreateChest()
	{
		GameObject chest = Instantiate(_chestPrototype);
		// worldPositionStays false keeps the local position and scale set below relative to
		// _chestRoot.
		chest.transform.SetParent(_chestRoot.transform, false);
		chest.transform.localPosition = Vector3.zero;
		chest.transform.localScale = Vector3.one * _chestScale;

		// The prototype must carry an IChestView component, or Init below throws.
		_chestView = chest.GetComponent<IChestView>();
		_chestView.Init();
		_chestView.Bind();

		if (PlayerProgressManager.Instance.progress.currentLevel == 0)
		{
			_chestView.In(false);
		}
	}

	private void DestroyChest()
	{
		if (_chestView != null)
		{
			_chestView.DeInit();
			_chestView = null;
		}
	}
	private void TemporaryActivateObject(GameObject item, float delay, float duration)
	{
		// Three steps run in a row: an empty wait of `delay`, a 0.01 s step that activates the
		// item, then `duration` before it is hidden. The item is checked first, so a destroyed
		// object is skipped.
		Sequence sequence = DOTween.Sequence();
		sequence
			.Append(DOVirtual.DelayedCall(delay, () => { }))
			.Append(DOVirtual.DelayedCall(0.01f, () => { if(item) item.SetActive(true); }))
			.Append(DOVirtual.DelayedCall(duration, () => { if(item) item.SetActive(false); }));
	}
}
