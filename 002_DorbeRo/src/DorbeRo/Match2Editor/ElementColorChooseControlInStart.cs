/*
 * Marks which colors are selected by switching each listed color's check image on when a matching
 * toggle is on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Match2Editor
{
    public class ElementColorChooseControlInStart : MonoBehaviour
    {
        [SerializeField]
        private List<ColorEnum> colorEnum;

        private List<Toggle> allColors;

        private void Awake()
        {
            // Only tagged objects active at Awake are found, and toggles created after that are
            // not included.
            GameObject[] toggles = GameObject.FindGameObjectsWithTag("ColorEditor");

            allColors = new List<Toggle>();
            // Objects with the tag but no Toggle component are skipped.
            for(int i = 0; i < toggles.Length; i++)
            {
                Toggle currentToggle = toggles[i].GetComponent<Toggle>();
                if(currentToggle != null)
                {
                    allColors.Add(currentToggle);
                }
            }
        }

        /// <summary>
        /// Every check image is hidden first, so a color that was turned off loses its mark. The
        /// mark is then shown for each on toggle whose ColorEnum value matches a listed entry.
        /// </summary>
        public void UpdateColors()
        {
            foreach(var color in colorEnum)
            {
                color.imageCheck.enabled = false;
            }

            foreach(var colorToggle in allColors)
            {
                if(colorToggle.isOn == true)
                {
                    var componentToggle = colorToggle.GetComponent<ColorEnum>();
                    if(componentToggle != null)
                    {
                        int index = colorEnum.FindIndex(x => x.GetColorEnum() == componentToggle.GetColorEnum());
                        if(index >= 0)
                        {
                            colorEnum[index].imageCheck.enabled = true;
                        }
                    }
                }
            }
        }
    }
}
