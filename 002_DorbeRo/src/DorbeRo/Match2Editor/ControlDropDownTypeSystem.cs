/*
 * Switches two sets of editor objects according to the text of the selected dropdown option.
 * "Episode" shows the first list and hides the second, and "Last Episode" does the reverse. Start
 * applies the option at index 0. While the component is enabled, each dropdown change runs the
 * same switch.
 */
namespace DorbeRo.Match2Editor
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class ControlDropDownTypeSystem : MonoBehaviour
    {
        [SerializeField]
        private Dropdown _dropDownSystem;
        [SerializeField]
        private List<GameObject> _activateForEpisode;
        [SerializeField]
        private List<GameObject> _activateForLastEpisode;

        private void Start()
        {
            // Applies option 0 at start so that one set is visible before the user touches the
            // dropdown; with no options, the indexer in ChangeTypeSystem throws.
            ChangeTypeSystem(0);
        }

        private void OnEnable()
        {
            _dropDownSystem.onValueChanged.AddListener(ChangeTypeSystem);
        }

        private void OnDisable()
        {
            _dropDownSystem.onValueChanged.RemoveListener(ChangeTypeSystem);
        }

        private void ChangeTypeSystem(int value)
        {
            Dropdown.OptionData option = _dropDownSystem.options[value];
            // Matching is by option text, not index, so reordering options still works, but any
            // other text leaves both lists as they are.
            switch (option.text)
            {
                case "Episode":
                    ActivateEpisode();
                    break;
                case "Last Episode":
                    ActivateLastEpisode();
                    break;
            }
        }

        /// <summary>
        /// Both methods set every object in both lists, so an object placed in both lists ends up
        /// in the state the second loop gives it.
        /// </summary>
        private void ActivateEpisode()
        {
            foreach (GameObject episode in _activateForEpisode)
            {
                episode.SetActive(true);
            }

            foreach (GameObject lastEpisode in _activateForLastEpisode)
            {
                lastEpisode.SetActive(false);
            }
        }

        private void ActivateLastEpisode()
        {
            foreach (GameObject episode in _activateForEpisode)
            {
                episode.SetActive(false);
            }

            foreach (GameObject lastEpisode in _activateForLastEpisode)
            {
                lastEpisode.SetActive(true);
            }
        }
    }
}
