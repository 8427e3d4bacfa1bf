/*
 * Declares the treasure chest contract, extending the event and HUD-icon manager interfaces. It
 * exposes expiry, completion and presentation flags, the active chest, pending rewards grouped by
 * ChestType, and id/type conversion. OnChange is a parameterless Action.
 */
using System;
using System.Collections.Generic;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.VO;

namespace DorbeRo.Traveling.TreasureChest
{
	using RewardItem = global::DorbeRo.VO.RewardItem;
	public interface ITreasureChestManager : IEventManager, IHUDIconPresentedManager
	{
		event Action OnChange;

		long ExpireTimeStamp { get; }

		bool IsExpired { get; }

		bool IsCompleted { get; }

		bool IsPresented { get; }

		ChestType ActiveChestType { get; }

		int ActiveChestId { get; }

		Dictionary<ChestType, List<RewardItem>> PendingRewards { get; }

		int ReceivedChests { get; }

		bool HasPendingRewards { get; }

		bool IsChestOpen(int chestId);

		Dictionary<ChestType, int> GetChestsLevels();

		Dictionary<ChestType, List<RewardItem>> GetChestsRewards();

		/// <summary>
		/// These two methods convert between int chest ids and ChestType values, in opposite
		/// directions.
		/// </summary>
		ChestType ConvertChestIdToChestType(int chestId);

		int ConvertChestTypeToChestId(ChestType chestType);
	}
}
