/*
 * Shows a ParametrSummary's name and description in two Text labels whenever AdminParamData is
 * assigned. It exposes the third label's text as Value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Debug
{
    public class CommandParametrComponent : MonoBehaviour
    {
        [SerializeField] private Text param;
        [SerializeField] private Text description;
        [SerializeField] private Text value;


        private ParametrSummary _adminParamData;

        public ParametrSummary AdminParamData
        {
            get { return _adminParamData; }
            set
            {
                _adminParamData = value;
                param.text = value.name;
                description.text = value.description;
            }
        }

        public string Value
        {
            // A Unity object converts to false when unassigned or destroyed, giving an empty
            // string instead of throwing.
            get { return value ? value.text : string.Empty; }
        }
    }
}
