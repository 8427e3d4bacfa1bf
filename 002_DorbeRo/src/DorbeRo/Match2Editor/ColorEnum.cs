using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Match2Editor
{
    /// <summary>
    /// Marks a colour toggle with the colour it stands for; imageCheck shows that the colour is in
    /// use somewhere in the settings.
    /// </summary>
    public class ColorEnum : MonoBehaviour
    {
        [SerializeField]
        private EnumsGame.TypeColors _color;

        public Image imageCheck;

        public EnumsGame.TypeColors GetColorEnum()
        {
            return _color;
        }

        public string GetColorName()
        {
            return _color.ToString();
        }
    }
}
