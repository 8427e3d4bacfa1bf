/*
 * Renders the friends score list from pooled item views. SetData rebuilds the list in the given
 * order, assigning each row a rank and a crown sprite by its position, and SetIcon later fills a
 * row's avatar by user id. Clear drops the tracked rows and returns the pooled instances. Invite
 * and connect clicks are exposed as events backed by OneListener fields.
 */
using Base.UI;
using System;
using System.Collections.Generic;
using Base.UI.Pool;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.DTO;
using DorbeRo.UI.Windows;
using DorbeRo.UI.Windows.FriendsScores;

namespace DorbeRo.UI.Windows
{
	public class FriendsTopScoresView : MonoBehaviour
	{
        public event Action connectClick
        {
            add { _connectClick.Add(value); }
            remove { _connectClick.Remove(value); }
        }
		
		public event Action inviteClick
        {
            add { _inviteClick.Add(value); }
            remove { _inviteClick.Remove(value); }
        }

        public AsyncSprite Gold { get => _gold;
            set => _gold = value;
        }

        public AsyncSprite Silver { get => _silver;
            set => _silver = value;
        }

        public AsyncSprite Green { get => _green;
            set => _green = value;
        }

        public GameObject InvitePanel
        {
            get
            {
                return _invitePanel;
            }
            set
            {
                _invitePanel = value;
            }
        }
        

        public FacebookButtonView FacebookButtonView
        {
            get { return FBButtonView; }
        }
        
        [SerializeField] 
        private FacebookButtonView FBButtonView;
        
        [SerializeField]
        private GameObject _invitePanel;
        
        [SerializeField] 
        private ComponentPoolFactory _poolFactory;

        [SerializeField] 
        private ButtonBehaviour _inviteButton;

        private AsyncSprite _gold;
        private AsyncSprite _silver;
        private AsyncSprite _green;
        private readonly OneListener _connectClick = new OneListener();
        private readonly OneListener _inviteClick = new OneListener();
        private readonly List<FriendScoreItemView> _list = new List<FriendScoreItemView>();

        public void SetData(List<FriendScoreItemDTO> data)
        {
            // Clearing first means repeated calls replace the rows rather than append to them.
            Clear();
            foreach (var item in data)
            {
                var view = _poolFactory.Get<FriendScoreItemView>();
                // If the pool yields nothing, the item is skipped and not tracked, so SetIcon
                // cannot reach it later.
                if (view != null)
                {
                    // Rank is the one-based position. IndexOf returns the first equal entry, so an
                    // item that appears twice gets the rank and crown of its first position.
                    view.SetData(item, data.IndexOf(item) + 1, false);
                    // Position 0 takes the gold sprite, position 1 silver, and every later
                    // position green; for instance, the fifth row at index 4 gets green. It uses
                    // whichever sprites are assigned when SetData runs.
                    switch (data.IndexOf(item))
                    {
                        case 0:
                            view.CrownImage.AsyncSprite = _gold;
                            break;
                        case 1:
                            view.CrownImage.AsyncSprite = _silver;
                            break;
                        default:
                            view.CrownImage.AsyncSprite = _green;
                            break;
                    }

                    _list.Add(view);
                }
            }
        }
        
        public void SetIcon(Sprite icon, string id)
        {
            // Matches on UserData.Id. An id with no row, or an avatar that arrives after Clear, is
            // ignored.
            var view = _list.Find(f => f.UserData.Id == id);

            if (view != null)
            {
                view.IconImage.sprite = icon;
            }
        }
        
        

        public void Clear()
        {
            _list.Clear();
            _poolFactory.ReleaseAllInstances();
        }

        void OnEnable()
        {
            // The invite button's parent is hidden on every enable. The click wiring still
            // happens, so the button signals once that parent is shown again.
            _inviteButton.transform.parent.gameObject.SetActive(false);
            UIUtils.AddClickListener(_inviteButton, _inviteClick);
        }

        void OnDisable()
        {
            UIUtils.RemoveClickListener(_inviteButton, _inviteClick);
        }
    }
}
