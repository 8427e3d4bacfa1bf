/*
 * Row of a friends' score list. SetData activates the row, keeps the DTO for later reads, writes
 * place, score and name, and always shows the crown image. The icon and crown images are exposed
 * as properties for use by other code.
 */
namespace DorbeRo.UI.Windows.FriendsScores
{
    using UnityEngine;
    using UnityEngine.UI;
    using DorbeRo.DTO;

    public class FriendScoreItemView : MonoBehaviour
    {
        [SerializeField]
        private ImageOverride _iconImage;
        [SerializeField]
        private ImageOverride _crownImage;
        [SerializeField]
        private TextOverride _nameUserLabel;
        [SerializeField]
        private TextOverride _scoreLabel;
        [SerializeField]
        private TextOverride _placeLabel;

        public ImageOverride IconImage { get { return _iconImage; } }
        public ImageOverride CrownImage { get { return _crownImage; } }

        private FriendScoreItemDTO _userData;
        public FriendScoreItemDTO UserData { get { return _userData; } }

        private bool _iAm;

        /// <summary>
        /// place is written exactly as given; nothing here computes a rank.
        /// </summary>
        public void SetData(FriendScoreItemDTO user, int place, bool iAm)
        {
            SetActive = true;
            _userData = user;
            _iAm = iAm;
            _placeLabel.text = place.ToString();
            _scoreLabel.text = user.Score.ToString();
            _nameUserLabel.text = _iAm ? user.Name : user.Name;
            _crownImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Reads activeSelf, the object's own flag, so a row under an inactive parent still reports
        /// true.
        /// </summary>
        public bool SetActive
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }
    }
}
