/*
 * Item view that also exposes a PrefabType chosen in the Unity inspector, read-only.
 */
using Match2.Services;
using Match2.Views;
using UnityEngine;

namespace Match2.Assets.Script.View.Prefab
{
	public class PrefabItemView : BaseItemView
	{
		[SerializeField] private PrefabType _prefabType;

		public PrefabType GetPrefabType
		{
			get
			{
				return _prefabType;
			}
		}
	}
}
