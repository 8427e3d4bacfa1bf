/*
 * Edits the last-episode global settings: duration, cooldown and a list of reward rows. Start
 * fills the fields from the controller's model, converting stored seconds to whole hours, and
 * spawns one pooled row per stored reward. Rows are spawned and despawned through LeanPool and
 * tracked in _rewardItems. SaveChanges collects each row's reward and sends them with the hours
 * converted back to seconds. Start must run before AddRewardItem or SaveChanges, because it
 * creates the row list.
 */
namespace DorbeRo.Match2Editor
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using static Common.LastEpisodeJson;

    public class LastEpisodeGlobalConfigView : MonoBehaviour
    {
        [SerializeField]
        private InputField _durationField;
        [SerializeField]
        private InputField _coolDownField;

        [SerializeField]
        private GameObject _rewardGO;
        [SerializeField]
        private Transform _content;
        private List<LastEpisodeRewardItem> _rewardItems;

        private List<string> _rewardTypes;


        private LastEpisodePanelController _control;
        public LastEpisodePanelController controll
        {
            get
            {
                if (_control == null)
                {
                    _control = FindObjectOfType<LastEpisodePanelController>();
                }
                return _control;
            }
        }

        private void Start()
        {
            // Created here rather than at declaration, so the list exists only from Start on.
            _rewardItems = new List<LastEpisodeRewardItem>();
            InitializeValues();
        }

        public void SaveChanges()
        {
            var rewards = new List<RewardLastEpisode>();
            // Rows are read in list order; the controller sorts them by level before storing them.
            for (int i = 0; i < _rewardItems.Count; i++)
            {
                rewards.Add(_rewardItems[i].GetReward());
            }
            // Typed hours become seconds, so 2 becomes 7200; an empty or non-numeric field throws
            // and nothing is saved.
            controll.SaveGlobalVariables(int.Parse(_durationField.text) * 3600,
                                         int.Parse(_coolDownField.text) * 3600,
                                         rewards);
        }

        private void InitializeValues()
        {
            // Integer division drops partial hours: 5400 seconds shows as 1, and saving without
            // editing then stores 3600.
            _durationField.text = (controll.lastEpisodeModel.lastEpisodeDuration / 3600).ToString();
            _coolDownField.text = (controll.lastEpisodeModel.lastEpisodeCoolDownTime / 3600).ToString();
            for (int i = 0; i < controll.lastEpisodeModel.rewards.Count; i++)
            {
                // Each new row is appended to _rewardItems, so index i matches the i-th stored
                // reward because the list starts empty in Start.
                AddRewardItem();
                _rewardItems[i].SetValues(controll.lastEpisodeModel.rewards[i]);
            }
        }

        public void AddRewardItem()
        {
            var go = Lean.LeanPool.Spawn(_rewardGO);
            // Assigning parent keeps the world position, so the local position and scale are reset
            // afterwards to put the row at the content origin at unit scale.
            go.transform.parent = _content;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            var item = go.GetComponent<LastEpisodeRewardItem>();
            item.FillDropDownLists(GetRewardTypes());
            _rewardItems.Add(item);
            // RemoveRewardItem removes this subscription before the row goes back to the pool, so
            // a reused row is subscribed once.
            item.RemoveClick += RemoveRewardItem;
        }

        private void RemoveRewardItem(LastEpisodeRewardItem item)
        {
            item.RemoveClick -= RemoveRewardItem;
            _rewardItems.Remove(item);
            Lean.LeanPool.Despawn(item.gameObject);
        }

        /// <summary>
        /// The list is built once, and the same instance is passed to every row.
        /// </summary>
        private List<string> GetRewardTypes()
        {
            if (_rewardTypes == null)
            {
                _rewardTypes = new List<string>();
                _rewardTypes.Add(Common.IdReward.mixerAbility.ToString());
                _rewardTypes.Add(Common.IdReward.rollerPinAbility.ToString());
                _rewardTypes.Add(Common.IdReward.linePowerUp.ToString());
                _rewardTypes.Add(Common.IdReward.bombPowerUp.ToString());
                _rewardTypes.Add(Common.IdReward.colorBombPowerUp.ToString());
                _rewardTypes.Add(Common.IdReward.infinitiLives.ToString());
                _rewardTypes.Add(Common.IdReward.coin.ToString());
                _rewardTypes.Add(Common.IdReward.none.ToString());
            }
            return _rewardTypes;
        }
    }
}
