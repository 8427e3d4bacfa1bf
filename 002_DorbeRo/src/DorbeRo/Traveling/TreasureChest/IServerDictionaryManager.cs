/*
 * Declares a string-to-int store contract in which Get returns -1 unless a default is supplied.
 */
using DorbeRo.Managers;

namespace DorbeRo.Traveling.TreasureChest
{
	public interface IServerDictionaryManager : IServerSavableManager, ISavableManager
	{
		int Get(string key, int defaultValue = -1);

		void Set(string key, int value);
	}
}
