/*
 * Maps each chest type to a prefab name, requests that prefab from the injected prefab manager on
 * first use, and caches the returned result per type so later calls reuse it. Preload and
 * GetInstance share the same cache. The unload methods fetch the cached result and unload it only
 * when it reports no link. The wood, silver and gold treasure chests form the batch handled by
 * PreloadChests and UnloadChests.
 */
using System.Collections.Generic;
using MVC.Unity;
using UnityEngine;
using DorbeRo.Enums;

namespace DorbeRo.UI.Windows
{
	public class ChestsConfigurator
	{
		[Injection.Inject]
		private PrefabManager _prefabManager;

		private List<ChestType> _chestTypes;
		
		/// <summary>
		/// Type-to-prefab-name table, filled once in the constructor; Map overwrites an existing
		/// entry, so the last mapping for a type wins.
		/// </summary>
		private Dictionary<ChestType, string> _types = new Dictionary<ChestType, string>();

		/// <summary>
		/// Cache of prefab results by type. Entries are added on first lookup and never removed
		/// here, so Unload leaves the result in place and later calls return that same object.
		/// </summary>
		private Dictionary<ChestType, PrefabResult> _results = new Dictionary<ChestType, PrefabResult>();
		
		public ChestsConfigurator()
		{
			MapTypes();

			_chestTypes = new List<ChestType>
			{
				ChestType.TreasureWood, 
				ChestType.TreasureSilver, 
				ChestType.TreasureGold
			};
		}

		private void MapTypes()
		{
			Map(ChestType.TreasureWood,   "TREASURECHEST_WOOD");
			Map(ChestType.TreasureSilver, "TREASURECHEST_SILVER");
			Map(ChestType.TreasureGold,   "TREASURECHEST_GOLD");
			Map(ChestType.Postcard,       "TREASURECHEST_POSTCARD");
			Map(ChestType.Star,           "TREASURECHEST_STAR");
			Map(ChestType.TopScores_1,    "TOPSCOREBOX1");
			Map(ChestType.TopScores_2,    "TOPSCOREBOX2");
			Map(ChestType.TopScores_3,    "TOPSCOREBOX3");
			Map(ChestType.TopScores_4,    "TOPSCOREBOX4");
			Map(ChestType.HillClimb,      "TREASURECHEST_HILLCLIMB");
		}

		private void Map(ChestType type, string value)
		{
			if (_types.ContainsKey(type))
			{
				_types[type] = value;
			}
			else
			{
				_types.Add(type, value);
			}
		}

		public void Preload(ChestType type)
		{
			GetInstance(type, PrefabPriority.Normal);
		}

		public void Unload(ChestType type, bool destroyInstances = true)
		{
			var instance = GetInstance(type);
			if (!instance.HasLink)
			{
				instance.Unload(destroyInstances);
			}
		}

		public void PreloadChests()
		{
			foreach (var type in _chestTypes)
			{
				GetInstance(type, PrefabPriority.Normal);
			}
		}

		public void UnloadChests(bool destroyInstances = true)
		{
			foreach (var type in _chestTypes)
			{
				var instance = GetInstance(type);
				if (!instance.HasLink)
				{
					instance.Unload(destroyInstances);
				}
			}
		}
		
		public void Release(List<GameObject> list)
		{
			foreach (var go in list)
			{
				Release(go);
			}
		}
		
		public void Release(GameObject gameObject)
		{
			_prefabManager.Release(gameObject);
		}

		/// <summary>
		/// Priority only applies to the first request for a type. After Preload(TreasureGold) asks
		/// with Normal, a later GetInstance(TreasureGold) with the default High returns the cached
		/// Normal result. A type absent from _types returns null and caches nothing.
		/// </summary>
		public PrefabResult GetInstance(ChestType type, PrefabPriority prioryty = PrefabPriority.High)
		{
			PrefabResult result;
			if (_results.TryGetValue(type, out result))
			{
				return result;
			}

			string name;
			if (!_types.TryGetValue(type, out name))
			{
				return null;
			}

			result = _prefabManager.Get(name, priority: prioryty);
			
			_results.Add(type, result);

			return result;
		}
	}
}
