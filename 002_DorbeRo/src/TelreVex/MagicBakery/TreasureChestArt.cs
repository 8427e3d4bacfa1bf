/*
 * Asset mapping integer chest IDs to an open and a closed sprite.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelreVex.MagicBakery{
	[CreateAssetMenu]
	public class TreasureChestArt : ScriptableObject {

		[System.Serializable]
		public class ChestArt{
			public int ID;
			public Sprite open;
			public Sprite close;
		}

		public List<ChestArt> chests;

	}
}
