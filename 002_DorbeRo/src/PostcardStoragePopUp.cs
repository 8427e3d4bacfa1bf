/*
 * Shows the player's postcard collections in a master/detail view, opens a share view for an
 * active postcard, and queues collection reward claims. Awake subscribes to static click events,
 * the rewards chest event and locale changes, and OnDestroy removes them. Show subscribes to the
 * model's collection-change event and Hide removes it, so the grid is refreshed only while the
 * popup is shown. Claims run one at a time: a clicked collection id is enqueued, TryDispatchReward
 * opens the rewards chest state, and when the chest reports dispatch the head id goes to the model
 * and the next one is tried.
 */
using System.Collections.Generic;
using ExtensionMethods;
using TelreVex.MagicBakery;
using Localization;
using UnityEngine;
using DorbeRo.Match2;

public class PostcardStoragePopUp : BehaviourPopUp
{
	[SerializeField]
	private MasterDetailView _masterDetailView;
	[SerializeField]
	private PostcardGridView _gridView;
	[SerializeField]
	private PostcardShareView _shareView;
	[SerializeField]
	private HintTrigger _hintTrigger;

	private bool _isRewardDispatchInProgress;
	/// <summary>
	/// Collection ids waiting for their chest, in click order; the head is the one whose chest is
	/// open, and it is dequeued only after that chest reports dispatch.
	/// </summary>
	private readonly Queue<string> _rewardsToDispatch = new Queue<string>();

	private IPostcardChestModel Model => PostcardChestModel.Instance;

	private void Awake()
	{
		_masterDetailView.OnStateChangedEvent += OnMasterDetailStateChangedCallback;
		_masterDetailView.Init();

		SetBasicTitle();
		
		PostcardsRowElement.OnDispatchRewardClickedEvent += OnDispatchClickedCallback;
		PostcardItemView.OnClickedEvent += OnPostcardClickedCallback;
		RewardsChestPopUp.OnRewardDispatchedEvent += OnRewardsDispatchedCallback;

		LocaleManager.Instance.OnLocaleChangedEvent += SetBasicTitle;
	}
	
	private void OnDestroy()
	{
		_masterDetailView.OnStateChangedEvent -= OnMasterDetailStateChangedCallback;
		_masterDetailView.DeInit();
			
		PostcardsRowElement.OnDispatchRewardClickedEvent -= OnDispatchClickedCallback;
		PostcardItemView.OnClickedEvent -= OnPostcardClickedCallback;
		RewardsChestPopUp.OnRewardDispatchedEvent -= OnRewardsDispatchedCallback;
		
		LocaleManager.Instance.OnLocaleChangedEvent -= SetBasicTitle;
	}

	public override void Show()
	{
		// Paired with the unsubscribe in Hide, so a hidden popup does not rebuild its grid.
		Model.OnCollectionsChangedEvent += UpdatePostcardViews;
		Model.UpdateCollections();
		
		_masterDetailView.OnViewEnable();
		
		ClearNewPostcardNotification();

		EnabledPopUp();
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
		
		_masterDetailView.OnViewDisable();
		
		Model.OnCollectionsChangedEvent -= UpdatePostcardViews;
	}

	private void UpdatePostcardViews()
	{
		_gridView.SetPostcards(Model.Collections);
	}
	
	private void SetBasicTitle()
	{
		_masterDetailView.Title.SetTitleText(MasterDetailViewStates.Master, "PostcardStoragePopUpTitle".Localize());
	}

	private void OnMasterDetailStateChangedCallback(MasterDetailViewStates state)
	{
		switch (state)
		{
			case MasterDetailViewStates.Master:
				_masterDetailView.Title.SetActionCallback(CloseButton);
				break;
			
			case MasterDetailViewStates.Detail:
				// In Detail the title action goes back to Master instead of closing the popup.
				_masterDetailView.Title.SetActionCallback(() =>
				{
					_masterDetailView.SwitchState(MasterDetailViewStates.Master);
				});
				break;
		}
	}

	private void OnDispatchClickedCallback(string collectionId)
	{
		// Ids already dispatched or already queued are skipped, so repeated clicks add no
		// duplicates; TryDispatchReward still runs either way.
		if (!Model.IsRewardDispatched(collectionId) && !_rewardsToDispatch.Contains(collectionId))
		{
			_rewardsToDispatch.Enqueue(collectionId);
		}

		TryDispatchReward();
	}

	private void TryDispatchReward()
	{
		// Only one chest may be open at a time; the flag is cleared in
		// OnRewardsDispatchedCallback.
		if (_isRewardDispatchInProgress)
		{
			return;
		}
		
		if (_rewardsToDispatch.Count == 0)
		{
			return;
		}

		_isRewardDispatchInProgress = true;

		var rewards = Model.GetRewards();
		
		RewardsChestPopUp.SetRewards(RewardsChestTypes.Postcard, rewards);
		StateManager.Instance.ChangeState(StateType.RewardsChest);
	}

	private void OnRewardsDispatchedCallback(RewardsChestTypes chestType)
	{
		// Every chest type raises this static event, so only Postcard chests advance this queue.
		if (chestType == RewardsChestTypes.Postcard)
		{
			// The flag is cleared before TryDispatchReward so the next id can start. Example:
			// clicks on A then B enqueue both, but only A's chest opens; when it is dispatched, A
			// is dequeued and handed to the model, then B's chest opens.
			_isRewardDispatchInProgress = false;
			
			Model.DispatchReward(_rewardsToDispatch.Dequeue());
			
			TryDispatchReward();
		}
	}
	
	private void OnPostcardClickedCallback(Postcard postcard)
	{
		// A missing or inactive postcard shows a hint instead of the detail view.
		if (postcard == null || !postcard.IsActive)
		{
			_hintTrigger.SpawnHint(false, trackTimeFactor: 2.5f);
			
			return;
		}
		
		_shareView.SetPostcard(postcard);
		_masterDetailView.SwitchState(MasterDetailViewStates.Detail);
	}

	private void ClearNewPostcardNotification()
	{
		Model.SetNewPostcardOpened(true);
	}
}
