/*
 * Runs deferred popups, each keyed by a priority flag, from a coroutine that polls every 0.25 s.
 * Add puts an item in a pending list and starts the coroutine if it is idle. On each tick, unless
 * a stars, player icon or reward drop animation is running, pending items are merged into the main
 * list and sorted by priority. Each item whose condition returns true then has its action run and
 * is removed. _activePriorities is a bit mask of registered priorities, so adding an item whose
 * priority bits are already set replaces the earlier item, and the coroutine stops once both lists
 * are empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CustomDebugLogger;
using TelreVex.MagicBakery;
using TelreVex.Map;
using UnityEngine;
using DorbeRo.RewardDrop;

public class PostponedPopUpManager : MonoBehaviour
{
	public class PopUpItem
	{
		public PopUpItem(EPopUpPriority priority)
		{
			Priority = priority;
		}

		public EPopUpPriority Priority { get; private set; }

		public Condition ConditionFunc { get; private set; }

		public Action ActionFunc { get; private set; }

		/// <summary>
		/// Equality uses Priority alone, so the Contains and Remove calls in Add find any earlier
		/// item with the same priority.
		/// </summary>
		public override bool Equals(object obj)
		{
			var item = obj as PopUpItem;
			if (item == null)
			{
				return false;
			}

			return Priority == item.Priority;
		}

		public void SetCondition(Condition condition)
		{
			ConditionFunc = condition;
		}

		public void SetAction(Action action)
		{
			ActionFunc = action;
		}

		public delegate bool Condition();
		public delegate void Action();
	}

	private bool _isCoroutineActive;
	private EPopUpPriority _activePriorities;
	private readonly List<PopUpItem> _itemList = new List<PopUpItem>();
	private readonly List<PopUpItem> _itemAddList = new List<PopUpItem>();
	private readonly List<PopUpItem> _itemDelList = new List<PopUpItem>();
	
	// For debug
	private readonly List<EPopUpPriority> _historyList = new List<EPopUpPriority>();
	
	public bool ShowMapAnimation{ get; set; }

	public void Add(PopUpItem item)
	{
		if (item.ConditionFunc == null || item.ActionFunc == null)
		{
			DebugLogger.E("ConditionFunc or ActionFunc is empty");
			return;
		}
		
		// Checks that all bits of item.Priority are set in the mask; with mask 0b0110 and priority
		// 0b0100 the result is 0b0100, so the old item is removed before the new one is added.
		if ((_activePriorities & item.Priority) == item.Priority)
		{
			DebugLogger.D($"Warning! Item with {item.Priority} priority already registered! Override old item!");

			if (_itemAddList.Contains(item))
			{
				_itemAddList.Remove(item);
			}

			if (_itemList.Contains(item))
			{
				_itemList.Remove(item);
			}
		}
		else
		{
			_activePriorities |= item.Priority;
		}

		_itemAddList.Add(item);

		// Only one coroutine runs; a running one picks up the new item on its next tick.
		if (_isCoroutineActive)
		{
			return;
		}
		
		_isCoroutineActive = true;
		CoroutineManager.Run(PostponedPopUpManagerWait());
	}

	public bool Contains(EPopUpPriority priority)
	{
		return _itemAddList.Any(i => i.Priority == priority) || _itemList.Any(i => i.Priority == priority);
	}

	public void Clear()
	{
		_itemAddList.Clear();
		_itemList.Clear();
	}

	private bool CheckPopUpItemList()
	{
		// Returning true keeps the coroutine polling without touching either list while these
		// animations play.
		if (PointStarsController.IsStarsFly || MapController.IsPlayerIconFly || RewardDropView.IsDropping)
		{
			return true;
		}
		
		if (_itemAddList.Count > 0)
		{
			_itemList.AddRange(_itemAddList);
			_itemAddList.Clear();
			// Ascending enum order, so lower priority values have their conditions checked and
			// their actions run first.
			_itemList.Sort((x, y) => CompareByPriority(x, y));
		}

		// Iterates a copy because an action may call Add or Clear; the Contains check skips items
		// that an earlier action's Clear removed.
		foreach (var popUpItem in _itemList.ToList())
		{
			if (_itemList.Contains(popUpItem) && popUpItem.ConditionFunc())
			{
				_itemDelList.Add(popUpItem);
				
				// The bit is cleared before the action runs, so the action can register a new item
				// with the same priority without it being treated as an override.
				_activePriorities &= ~popUpItem.Priority;

				popUpItem.ActionFunc();
			}
		}

		if (_itemDelList.Count > 0)
		{
			// Removal waits until all actions have run.
			foreach (var popUpItem in _itemDelList)
			{
				_itemList.Remove(popUpItem);
				AddToHistory(popUpItem.Priority);
			}
			_itemDelList.Clear();
		}

		return _itemList.Count != 0 || _itemAddList.Count != 0;
	}

	private void AddToHistory(EPopUpPriority priority)
	{
		// Keeps the 10 most recent priorities, newest first.
		_historyList.Insert(0, priority);
		if (_historyList.Count > 10)
		{
			_historyList.RemoveAt(10);
		}
	}

	private IEnumerator PostponedPopUpManagerWait()
	{
		var waiter = new WaitForSeconds(0.25f);
		yield return waiter;
		
		while (CheckPopUpItemList())
		{
			yield return waiter;
		}

		_isCoroutineActive = false;
	}

	public override string ToString()
	{
		var sb = new StringBuilder();
		
		sb.AppendLine("Current list:");
		_itemList.ForEach(x => sb.AppendLine(x.Priority.ToString()));
		
		sb.AppendLine(string.Empty);
		
		sb.AppendLine("List for add:");
		_itemAddList.ForEach(x => sb.AppendLine(x.Priority.ToString()));

		sb.AppendLine(string.Empty);
		
		sb.AppendLine("History:");
		_historyList.ForEach(x => sb.AppendLine(x.ToString()));

		sb.AppendLine(string.Empty);

		sb.AppendLine("StateManager state: " + StateManager.Instance.CurrentState);
			
		return sb.ToString();
	}

	private static int CompareByPriority(PopUpItem x, PopUpItem y)
	{
		// A null on either side compares as equal.
		if (x == null || y == null)
		{
			return 0;
		}

		if (x.Priority < y.Priority)
		{
			return -1;
		}

		return x.Priority == y.Priority ? 0 : 1;
	}
}
