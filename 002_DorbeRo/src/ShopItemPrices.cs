/*
 * Asset holding a list of shop entries, each an id string with an icon.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class ShopItemPrices : ScriptableObject {
	public List<BankItems> items;
}

[System.Serializable]
public class BankItems{
	public string id;
	public Sprite icon;
}
