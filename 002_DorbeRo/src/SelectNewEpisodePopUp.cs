/*
 * A popup that lets the player pick the next map episode from the zero, one or two candidates that
 * AssetBundleManager returns. Show sets the title, labels and button listeners by candidate count
 * and opens the ticket panel. A click blocks interaction and stores the map controller and asset
 * item. The episode is then loaded from local resources, taken from an already present bundle, or
 * downloaded through the LoadBundle state after a connection check. Once content is ready, the map
 * fade-in starts, and OnFadeInComplete loads the episode, clears the progress flag that asks for
 * this popup, saves progress and fades out. A failed check or download shows the no-connection
 * panel, whose continue handler either raises OnDownloadBundleFail and clears the state, or
 * returns to the ticket panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExtensionMethods;
using TelreVex.Map;
using TelreVex.MagicBakery;
using TelreVex.StateWindow;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SelectNewEpisodePopUp : BehaviourPopUp
{
	/// <summary>
	/// Which episode slots are visible: both, the right one only, or neither, with an upload text
	/// and a close button.
	/// </summary>
	private enum EState
	{
		TwoEpisodes,
		OneEpisode,
		NonEpisode,
	}

	private const string TITLE_TEXT = "Choose your next city!";
	private const string TITLE_AIRPORT_TEXT = "Airport";

	[Header("Panels")]
	[SerializeField] private GameObject _noConnectoinHolder;
	[SerializeField] private GameObject _downloadHolder;
	[SerializeField] private GameObject _ticketHolder;

	[Space]
	[SerializeField] private ProgressBarLoadBundle _progress;
	[SerializeField] private GameObject _itemLeft;
	[SerializeField] private GameObject _itemRight;
	[SerializeField] private Image _itemImageLeft;
	[SerializeField] private Image _itemImageRight;
	[SerializeField] private GameObject _textUpload;
	[SerializeField] private Button _buttonLeft;
	[SerializeField] private Button _buttonRight;
	[SerializeField] private Button _buttonClose;
	[SerializeField] private TextMeshProUGUI _textItemLeft;
	[SerializeField] private TextMeshProUGUI _textItemRight;
	[SerializeField] private TextMeshProUGUI _titleText;

	private bool _init;
	private readonly List<GameObject> _gameObjectList = new List<GameObject>();
	private MapController _mapController;
	private AssetItem _assetItem;
	/// <summary>
	/// Set once content is ready, so that CloseButton starts the map fade-in; Show resets it, so a
	/// plain close does nothing extra.
	/// </summary>
	private bool _showMapAfterClose;

	/// <summary>
	/// Starts as an empty delegate, so it can be invoked without a null check.
	/// </summary>
	public static event Action OnDownloadBundleFail = () => {};
	
	private void Init()
	{
		if (_init)
		{
			return;
		}

		_init = true;

		_showMapAfterClose = false;
		
		// ShowPanel hides every panel in this list before activating one.
		_gameObjectList.Add(_ticketHolder);
		_gameObjectList.Add(_noConnectoinHolder);
		_gameObjectList.Add(_downloadHolder);
	}

	private void ShowPanel(GameObject go)
	{
		foreach (var gObj in _gameObjectList)
		{
			gObj.SetActive(false);
		}

		// Passing null hides all the panels.
		if (go != null)
		{
			go.SetActive(true);
		}
	}

	public override void Show()
	{
		Init();

		_showMapAfterClose = false;

		FillContent();

		ShowPanel(_ticketHolder);
		EnabledPopUp();
		base.Show();
		AnalyticService.WindowOpen(AnalyticsConstantEvents.Locations.SelectEpisode.ToString());
	}

	public override void CloseButton()
	{
		// Dropping the listeners stops stale episode clicks after closing; FillContent adds them
		// again on the next Show.
		_buttonLeft.onClick.RemoveAllListeners();
		_buttonRight.onClick.RemoveAllListeners();
		
		if (_showMapAfterClose)
		{
			ShowMapAfterClosePopUp();
		}

		base.CloseButton();
	}
	
	private void ShowMapAfterClosePopUp()
	{
		// Removing the handler first keeps it from being attached twice if this runs again before
		// the fade completes.
		MapPreviewController.OnFadeInComplete -= OnFadeInComplete;
		MapPreviewController.OnFadeInComplete += OnFadeInComplete;
		MapPreviewController.Instance.StartFadeIn();
		ServerManager.Instance.GeneralRequests.SendAllProgress();
	}

	private void SetState(EState state)
	{
		_itemLeft.SetActive(false);
		_itemRight.SetActive(false);
		_textUpload.SetActive(false);
		_buttonClose.gameObject.SetActive(false);
		
		switch (state)
		{
			case EState.TwoEpisodes:
				_itemLeft.SetActive(true);
				_itemRight.SetActive(true);
				break;
			case EState.OneEpisode:
				// A single episode always uses the right slot.
				_itemRight.SetActive(true);
				break;
			case EState.NonEpisode:
				_textUpload.SetActive(true);
				_buttonClose.gameObject.SetActive(true);
				break;
		}
	}
	
	private void FillContent()
	{
		var mapController = MapController.Instance;
		
		// Without a map controller, the popup keeps whatever content it had before.
		if (mapController == null)
		{
			return;
		}

		var itemListI = AssetBundleManager.Instance.GetItemsForNextEpisode();
		// Counts above 2 match no case, so the previous state, labels and listeners stay.
		switch (itemListI.Count)
		{
			case 0:
				SetState(EState.NonEpisode);
				_titleText.text = TITLE_AIRPORT_TEXT;
				break;
			
			case 1:
				SetState(EState.OneEpisode);

				var assetItem = itemListI[0];
				_textItemRight.text = assetItem.EpisodeName.Localize(Localization.LocalesCategory.City);
				
				SetButtonOnClick(_buttonRight, mapController, assetItem);
				
				_titleText.text = TITLE_TEXT;
				break;
			
			case 2:
				SetState(EState.TwoEpisodes);

				var assetItemLeft = itemListI[0];
				var assetItemRight = itemListI[1];

				_textItemLeft.text = assetItemLeft.EpisodeName.Localize(Localization.LocalesCategory.City);
				SetButtonOnClick(_buttonLeft, mapController, assetItemLeft);

				_textItemRight.text = assetItemRight.EpisodeName.Localize(Localization.LocalesCategory.City);
				SetButtonOnClick(_buttonRight, mapController, assetItemRight);
				
				_titleText.text = TITLE_TEXT;
				break;
		}
	}

	private void SetButtonOnClick(Button button, MapController mapController, AssetItem assetItem)
	{
		// Clearing first keeps one handler per button across repeated Show calls.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() =>
		{
			// Blocks a second click from starting another load; it is reset only in
			// OnClickNoConnectionContinue when a connection is present.
			if (InteractionBlocked)
			{
				return;
			}
			
			InteractionBlocked = true;
			
			_mapController = mapController;
			_assetItem = assetItem;
			Game.Instance.IsSelectNewEpisode = true;
			
			// There are three paths: episodes bundled in resources load locally, a bundle already
			// present closes the popup at once, and any other episode needs a connection check and
			// then a download.
			if (AssetBundleManager.Instance.EpisodesFromResources.Contains(assetItem.UId))
			{
				StartCoroutine(LoadFromResources(assetItem, OnLoadFromResourcesComplete));
			}
			else
			{
				if (AssetBundleManager.Instance.CheckBundle(assetItem.Hash128))
				{
					_showMapAfterClose = true;
					CloseButton();
				}
				else
				{
					ServerManager.Instance.CheckConnection(OnInternetConnectionCheck);
				}
			}
		});
	}

	private static IEnumerator LoadFromResources(AssetItem assetItem, Action callbackOnFinished)
	{
		yield return AssetBundleManager.Instance.LoadAssetBundleLocal(assetItem);
		callbackOnFinished?.Invoke();
	}
	
	public void OnLoadFromResourcesComplete()
	{
		_showMapAfterClose = true;
		CloseButton();
	}
	
	private void OnInternetConnectionCheck(bool connected)
	{
		if (connected)
		{
			LoadBundlePopUp.assetItemList = new List<AssetItem>{_assetItem};
			// On success the fade-in starts directly, without CloseButton.
			LoadBundlePopUp.callbackSuccess = loadSuccess =>
			{
				if (loadSuccess)
				{
					ShowMapAfterClosePopUp();
				}
				else
				{
					ShowPanel(_noConnectoinHolder);
				}
			};
			StateManager.Instance.ChangeState(StateType.LoadBundle);
		}
		else
		{
			ShowPanel(_noConnectoinHolder);
		}
	}
	
	private void OnFadeInComplete()
	{
		MapPreviewController.OnFadeInComplete -= OnFadeInComplete;

		PlayerProgressManager.Instance.progress.lastLevelResult.selectedLevel = -1;
		// Uses the controller and item stored when the button was clicked.
		_mapController.LoadEpisode(_assetItem);
		
		SoundManager.Instance.PlaySfxSound("open_new_episode");
		PlayerProgressManager.Instance.progress.needShowSelectNewEpisode = false;
		PlayerProgressManager.Instance.SaveProgress();

		MapPreviewController.Instance.StartFadeOut();
	}
	
	public void OnClickNoConnectionContinue()
	{
		// Connectivity is checked again here; with none, the fail event fires and the state is
		// cleared.
		if (!ServerManager.Instance.IsActiveInternetConnection())
		{
			OnDownloadBundleFail();
			
			StateManager.Instance.ChangeState(StateType.none);
		}
		else
		{
			ShowPanel(_ticketHolder);
			InteractionBlocked = false;
		}
	}
}
