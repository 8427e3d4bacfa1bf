/*
 * Plain data pairing a chest type with a map level index.
 */
using DorbeRo.Enums;

namespace DorbeRo.Traveling.TreasureChest
{
	public class MapChestVO
	{
		public ChestType Type;
		public int LevelIndex;
	}
}
