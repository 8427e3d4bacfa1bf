/*
 * Asset listing the board elements, each with type, color, sprites, score, layer flags, prefab and
 * destroy effects, plus integer min and max values per power-up type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelreVex.MagicBakery{
	[CreateAssetMenu]
	public class AllElements : ScriptableObject {

        [System.Serializable]
        public class Item {
            public string type;
            public string subType;
            public string color;
            public string colorHex;
            public Sprite baseSprite;
            public Sprite goalsIcon;
            public Sprite shadow;
            public bool isHasManyColors;
            public int priorityForAbility;
            public int score;
            public bool isUniqueGroup;
            public bool isUniqueItem;
            public bool isBottomLayer;
            public GameObject prefab;
            public float delayShedding;
            public EffectsPrefabs.PrefabsAnimation[] destroyParticle;
        }

        [System.Serializable]
        public class PowerUpSettings
        {
            public string type;
            public int min;
            public int max;
        }

        public List<Item> items;
        public List<PowerUpSettings> powerUp;
    }
}
