/*
 * Tracks collected stars and the number of chests opened, and derives chest readiness from a chest
 * table that EarlyInit loads from local binary data. Spent stars are not stored. They are computed
 * as chests opened times the per-chest cost, so opening a chest only increments a counter. Until
 * EarlyInit runs, the table is null and the per-chest cost reads 0. Progress is saved and restored
 * through StarChestSaveDTO.
 */
using System;
using System.Collections.Generic;
using Injection;
using UnityEngine;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
	public class StarChestManager : IEarlyInitializeManager,IHUDIconPresentedManager, ISavableManager, IStarChestManager
	{
		[Inject]
		private ILocalDataManager _localDataManager;

		/// <summary>
		/// Both events start with empty handlers, so they can be invoked without subscribers.
		/// </summary>
		public event Action<Type> OnIconAvailabilityChangedEvent = (a) =>{};
		
		public event Action<IEarlyInitializeManager> OnEarlyInitEvent = (a) =>{};
		
		private int _totalStars;
		private readonly OneListener _changeListener = new OneListener();
		private VO.StarChestsJson _json;
		#region IStarChest implementation
		
		public event Action OnChange
		{
			add	{ _changeListener.Add(value); }
			remove{ _changeListener.Remove(value); }
		}

		/// <summary>
		/// The setter notifies listeners on every assignment, including those from Reset and
		/// ApplySaveDTO.
		/// </summary>
		public int TotalStars
		{
			get { return _totalStars; }
			set
			{
				_totalStars = value;
				_changeListener.Invoke();
			}
		}
		
		public int SpendStars
		{
			get
			{
				return StarChestsOpen * NeedStars;
			}
		}

		public int NeedStars
		{
			get { return Json != null ? Json.StarsNeed : 0; }
		}
		
		/// <summary>
		/// Setting this directly does not notify listeners; OnOpenStarChest does.
		/// </summary>
		public int StarChestsOpen { get; set; }
		
		public bool IsStarChestAvailableToOpen
		{
			private get; 
			set;
		}
		
		/// <summary>
		/// Example: with a cost of 20, 2 chests opened and 55 stars, 55-40=15 is below 20, so the
		/// result is false; at 60 stars it is true.
		/// </summary>
		public bool ReadyToOpen
		{
			get { return (TotalStars - SpendStars) >= NeedStars; }
		}

		public void OnOpenStarChest()
		{
			StarChestsOpen ++;
			_changeListener.Invoke();
		}

		public StarChestVO CurrentStarChest
		{
			get
			{
				int starChestsOpen = StarChestsOpen;
				List<StarChestVO> all = Json != null ? Json.AllChests : new List<StarChestVO>();
				// Example: with 12 chests in the table and 17 opened, 5+(12%10)=7 selects chest 7.
				// With 8 chests and 9 opened, 5+4=9 is clamped to 7.
				if (starChestsOpen >= all.Count)
				{
					//After all chests are opened, next chests are cycled from 5 to 14 
					starChestsOpen = 5 + (starChestsOpen - 5) % 10;
					starChestsOpen = Mathf.Clamp(starChestsOpen, 0, all.Count - 1);
				}

				return all[starChestsOpen];
			}
		}
		
		private VO.StarChestsJson Json
		{
			get { return _json; }
		}
		
		#endregion
		
		#region IResetManager implementation
		public void Reset()
		{
			TotalStars = 0;
			StarChestsOpen = 0;
			IsStarChestAvailableToOpen = false;
		}
		#endregion
		
		#region ISavable implementation

		public object GetSaveDTO()
		{
			return new StarChestSaveDTO {
				Stars = TotalStars,
				StarChestsOpen = StarChestsOpen,
				IsStarChestAvailableToOpen = IsStarChestAvailableToOpen
			};
		}

		public void ApplySaveDTO(object save)
		{
			var dto = save as StarChestSaveDTO;
			
			if (dto != null)
			{
				TotalStars = dto.Stars;
				StarChestsOpen = dto.StarChestsOpen;
				IsStarChestAvailableToOpen = dto.IsStarChestAvailableToOpen;
			}
			else  Reset();
		}
		#endregion

		#region IHudIconManager implementation

		public bool IsIconAvailable
		{
			get { return true; }
		}
		
		public bool IsBackgroundEarlyInit
		{
			get { return false; }
		}
		
		/// <summary>
		/// Loads the "StarChests" data, deserializes the table, then announces completion with this
		/// manager as the argument.
		/// </summary>
		public void EarlyInit()
		{
			byte[] json = _localDataManager.LoadBinaryData("StarChests");
			_json = _localDataManager.Deserialize<VO.StarChestsJson>(json);
			OnEarlyInitEvent.Invoke(this);
		}

		#endregion
	}
	
	[Serializable]
	public class StarChestSaveDTO : ManagerSaveDTOBase
	{
		public int Stars { get; set; }
		public int StarChestsOpen { get; set; }
		public bool IsStarChestAvailableToOpen { get; set; }
	}
}
