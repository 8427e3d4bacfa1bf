/*
 * Asset with sprite arrays for map point images and icons, plus sprites for hard and super hard
 * points.
 */
using UnityEngine;

namespace TelreVex.Map
{
    [CreateAssetMenu]
    public class MapConfig : ScriptableObject
    {
        public Sprite[] pointsImages;
        public Sprite[] pointsIcons;
        public Sprite pointIsHard;
        public Sprite pointIsSuperHard;
    }
}
