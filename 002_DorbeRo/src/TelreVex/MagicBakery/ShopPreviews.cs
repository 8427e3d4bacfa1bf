/*
 * Asset holding a list of ShopPreview entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelreVex.MagicBakery{
	[CreateAssetMenu]
	public class ShopPreviews : ScriptableObject {

		public List<ShopPreview> shopPreviews;
	}
}
