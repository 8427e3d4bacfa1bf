/*
 * One reward row of the global config view. The level field is filled from a stored reward and
 * read back as a new reward object, and the remove action raises RemoveClick so the owning view
 * can despawn the row.
 */
namespace DorbeRo.Match2Editor
{
    using Common;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using static Common.LastEpisodeJson;

    public class LastEpisodeRewardItem : MonoBehaviour
    {
        [SerializeField]
        private InputField _levelField;

        /// <summary>
        /// Starts with an empty delegate, so raising it with no subscribers does nothing.
        /// </summary>
        public event Action<LastEpisodeRewardItem> RemoveClick = delegate { };

        public void SetValues(RewardLastEpisode reward)
        {
            _levelField.text = reward.level.ToString();
        }

        public void FillDropDownLists(List<string> rewardTypes)
        {
            FillingDropDownReward(GetOption(rewardTypes));
        }

        public RewardLastEpisode GetReward()
        {
            var reward = new RewardLastEpisode();
            // If the text does not parse, level ends at 0, because TryParse sets its out value to
            // 0 on failure.
            int.TryParse(_levelField.text, out reward.level);
            return reward;
        }

        public void RemoveButtonClick()
        {
            RemoveClick?.Invoke(this);
        }

        private void FillingDropDownReward(List<Dropdown.OptionData> option)
        {
        }

        /// <summary>
        /// Wraps each string in an option, keeping the same order.
        /// </summary>
        private List<Dropdown.OptionData> GetOption(List<string> stringSet)
        {
            List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
            foreach (string str in stringSet)
            {
                Dropdown.OptionData option = new Dropdown.OptionData(str);
                options.Add(option);
            }
            return options;
        }
    }
}
