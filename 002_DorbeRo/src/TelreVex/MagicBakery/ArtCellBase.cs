/*
 * Asset of sprite tables keyed by strings: cell art per color with its power-up sprites, goal and
 * UFO goal icons, color magnet variations and pearl images.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelreVex.MagicBakery{
	[CreateAssetMenu]
	public class ArtCellBase : ScriptableObject {

		[System.Serializable]
		public class ArtCell
		{
			public string typeColor;
			public Sprite baseSprite;
			public List<ArtPowerUp> powerUP;
		}

		[System.Serializable]
		public class ArtGoals
		{
			public string idGoal;
			public Sprite baseSprite;
		}

		[System.Serializable]
		public class ArtGoalsUfo
		{
			public string idGoal;
			public Sprite baseSprite;
		}

		[System.Serializable]
		public class Variation
		{
			public string color;
			public Sprite baseSprite;
		}

		[System.Serializable]
		public class ArtPearl
		{
			public string idPearl;
			public Sprite openedImage;
			public Sprite closedImage;
		}

		[System.Serializable]
		public class ArtPowerUp
		{
			public string typePowerUp;
			public Sprite baseSprite;
		}
		public List<ArtCell> artCell;
		public List<ArtGoals> artGoals;
		public List<ArtGoalsUfo> artGoalsUfo;
		public List<Variation> colorMagnetVariation;
		public List<ArtPearl> artPearl;
	}
}
