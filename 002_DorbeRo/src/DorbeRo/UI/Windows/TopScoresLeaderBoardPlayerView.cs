/*
 * Shows one leaderboard row by pushing values into serialized text and image widgets. Each
 * property is write-only and skips widgets left unassigned in the prefab, so a partly wired row
 * still works. SetData copies a row entity through these properties. The window view calls SetData
 * when it takes the row from its pool, and calls Clear before releasing the row.
 */
using Base.Entities;

using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Windows
{
    /// @ingroup UiWindowsTopScoresLeaderBoardWindow
    public class TopScoresLeaderBoardPlayerView : MonoBehaviour
    {
        [SerializeField] private TextOverride   _positionText;
        [SerializeField] private TextOverride   _playerNameText;
        [SerializeField] private ImageOverride  _playerIconImage;
        [SerializeField] private ImageOverride  _rewardImage;
        [SerializeField] private TextOverride   _ticketsCountText;
        [SerializeField] private ImageOverride  _defaultBackImage;
        [SerializeField] private ImageOverride  _selectedBackImage;
        [SerializeField] private ImageOverride  _positionBadgeImage;

        public string PositionText                  { set { if(_positionText    != null) _positionText.text     = value;    } }
        public string PlayerNameText                { set { if(_playerNameText  != null) _playerNameText.text   = value;    } }
        public AsyncSprite PlayerIconAsyncSprite    { set { if(_playerIconImage != null) _playerIconImage.AsyncSprite = value; } }
        public AsyncSprite RewardAsyncSprite        { set { if(_rewardImage     != null) _rewardImage.AsyncSprite = value; } }
        public string TicketsCountText              { set { if(_ticketsCountText != null) _ticketsCountText.text = value; } }
        public bool IsSelected
        {
            set
            {
                // Switches between two backgrounds: true hides the default one and shows the
                // selected one. The activeSelf check calls SetActive only when the state actually
                // changes.
                if(_defaultBackImage  != null && _defaultBackImage.gameObject.activeSelf  != !value) _defaultBackImage.gameObject.SetActive(!value);
                if(_selectedBackImage != null && _selectedBackImage.gameObject.activeSelf != value)  _selectedBackImage.gameObject.SetActive(value);
            }
        }
        public AsyncSprite PositionBadgeAsyncSprite { set { if(_positionBadgeImage != null) _positionBadgeImage.AsyncSprite = value; } }
        /// <summary>
        /// Shows or hides the whole badge object, so the badge sprite assigned on the next line
        /// stays hidden for rows without a badge.
        /// </summary>
        public bool IsPositionBadgeEnabled          { set { if(_positionBadgeImage  != null && _positionBadgeImage.gameObject.activeSelf != value) _positionBadgeImage.gameObject.SetActive(value); } }

        /// <summary>
        /// The integers are shown with ToString, so position 2 shows as "2" and 50 tickets as "50".
        /// The entity's LeagueAsyncSprite has no widget here and is not shown.
        /// </summary>
        public void SetData(TopScoresLeaderBoardPlayerEntity data)
        {
            IsSelected                  = data.IsSelected;
            PositionText                = data.Position.ToString();
            PlayerNameText              = data.Name;
            PlayerIconAsyncSprite       = data.IconAsyncSprite;
            IsPositionBadgeEnabled      = data.IsPositionBadgeEnabled;
            PositionBadgeAsyncSprite    = data.PositionBadgeAsyncSprite;
            RewardAsyncSprite           = data.RewardAsyncSprite;
            TicketsCountText            = data.TicketsCount.ToString();
        }

        /// <summary>
        /// Has no body. The window view still calls it on each row before releasing the pool.
        /// </summary>
        public void Clear()
        {
        }
    }
}
