/*
 * Holds game-board state flags and raises the matching notifications. Most events forward
 * subscriptions to OneListener fields, while the On... methods update the flags and fire those
 * listeners. OnStopMoving links moving and power-up play: while a power-up is still playing, the
 * stop-field notification waits until OnPowerUp reports that it has ended.
 */
using System;
using UnityEngine;

namespace Match2.Services
{
	public class GameBoardEventsServices : BaseService
	{
		public event Action<bool> ON_ACTIVE_PLAY_POWER_UP
		{
			add { _onActivePowerUp.Add(value); }
			remove { _onActivePowerUp.Remove(value); }
		}
		private readonly OneListener<bool> _onActivePowerUp = new OneListener<bool>();

		public event Action ON_FINISH_PLAY_POWER_UP
		{
			add { _onFinishPlayPowerUp.Add(value); }
			remove
			{
				_onFinishPlayPowerUp.Remove(value);
			}
		}

		private readonly OneListener _onFinishPlayPowerUp = new OneListener();

		public event Action ON_MOVING_ITEMS_COMPLETE
		{
			add { _onMovingItemsComplete.Add(value); }
			remove { _onMovingItemsComplete.Remove(value); }
		}

		private readonly OneListener _onMovingItemsComplete = new OneListener();

		/// <summary>
		/// A plain multicast event that OnStopMoving clears after raising, so each handler runs at
		/// most once and must be added again for the next completion.
		/// </summary>
		public event Action LIST_MOVING_ITEMS_COMPLETE;
		
		public event Action<Vector2> ON_MOVING_ITEM_COMPLATE
		{
			add { _onMovingItemComplete.Add(value); }
			remove { _onMovingItemComplete.Remove(value); }
		}

		private readonly OneListener<Vector2> _onMovingItemComplete = new OneListener<Vector2>();
		
		
		public event Action<Vector2> ON_MOVING_ITEM_COMPLATE_TELEPORT
		{
			add { _onMovingItemCompleteTeleport.Add(value); }
			remove { _onMovingItemCompleteTeleport.Remove(value); }
		}
		
		private readonly OneListener<Vector2> _onMovingItemCompleteTeleport = new OneListener<Vector2>();


		public event Action<bool> ON_ACTIVE_MOVING_ITEMS
		{
			add { _onActiveMovingItems.Add(value); }
			remove { _onActiveMovingItems.Remove(value); }
		}

		private readonly OneListener<bool> _onActiveMovingItems = new OneListener<bool>();

		public event Action ON_STOP_FIELD
		{
			add { _onStopField.Add(value); }
			remove { _onStopField.Remove(value); }
		}

		private readonly OneListener _onStopField = new OneListener();

		public event Action ON_SYSTEMS_UPDATED
		{
			add { _onSystemsUpdated.Add(value); }
			remove { _onSystemsUpdated.Remove(value); }
		}

		private readonly OneListener _onSystemsUpdated = new OneListener();

		private bool _isPlayPowerUp;
		public bool IsPlayPowerUp => _isPlayPowerUp;
		
		private bool _isMovingItems;
		public bool IsMovingItems => _isMovingItems;

		private bool _isMergeCubesForPowerUp;
		public bool IsMergeCubesForPowerUp => _isMergeCubesForPowerUp;
		
		public GameBoardEventsServices()
		{
			
		}

		/// <summary>
		/// Resets the play and moving flags and clears only the finish-power-up listeners; the
		/// other listeners and the merge flag keep their values.
		/// </summary>
		public override void Dispose()
		{
			_isPlayPowerUp = false;
			_isMovingItems = false;
			_onFinishPlayPowerUp.RemoveAll();
		}

		public void OnMergeCubesForPowerUp(bool value)
		{
			_isMergeCubesForPowerUp = value;
		}
		
		public void OnPowerUp(bool IsActive)
		{
			// Repeating the current state does nothing, so listeners only hear real changes;
			// finish listeners fire after the active listeners, and only on deactivation.
			if (_isPlayPowerUp != IsActive)
			{
				_isPlayPowerUp = IsActive;
				_onActivePowerUp.Invoke(IsActive);

				if (!IsActive)
					_onFinishPlayPowerUp.SafeInvoke();
			}
		}
		
		public void OnStartMoving(bool IsActive)
		{
			if (_isMovingItems != IsActive)
			{
				_isMovingItems = IsActive;
				
				_onActiveMovingItems.SafeInvoke(IsActive);
			}
		}

		/// <summary>
		/// The moving flag is set either way. With no power-up playing, stop-field fires at once;
		/// otherwise OnCompletePowerUp is attached and fires it on the next OnPowerUp change to
		/// inactive. When IsActive is false, the moving-complete listeners run, then the one-shot
		/// list event is raised and emptied.
		/// </summary>
		public void OnStopMoving(bool IsActive)
		{
			if(!_isPlayPowerUp)
			{
				_isMovingItems = IsActive;
				
				_onStopField.SafeInvoke();
			}
			else
			{
				_isMovingItems = IsActive;
				ON_ACTIVE_PLAY_POWER_UP += OnCompletePowerUp;
			}

			if (!IsActive)
			{
				_onMovingItemsComplete.SafeInvoke();
				LIST_MOVING_ITEMS_COMPLETE?.Invoke();
				LIST_MOVING_ITEMS_COMPLETE = null;
			}
		}

		/// <summary>
		/// Detaches itself on the first notification it receives, so it handles only one power-up
		/// state change per subscription.
		/// </summary>
		private void OnCompletePowerUp(bool isActive)
		{
			ON_ACTIVE_PLAY_POWER_UP -= OnCompletePowerUp;
			
			if (!isActive)
			{
				_onStopField.SafeInvoke();
			}
		}

		public void OnSystemsUpdated()
		{
			_onSystemsUpdated.SafeInvoke();
		}
		
		public void OnCompaleMovingItem(Vector2 pos)
		{
			_onMovingItemComplete.SafeInvoke(pos);
		}
		
		public void OnCompaleMovingItemTeleport(Vector2 pos)
		{
			_onMovingItemCompleteTeleport.SafeInvoke(pos);
		}
	}
}
