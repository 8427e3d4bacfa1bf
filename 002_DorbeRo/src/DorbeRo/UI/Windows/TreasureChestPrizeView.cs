/*
 * Shows one prize as an icon and a count text, copied from a PrizeEntity, with getters that
 * tolerate unassigned widgets.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.UI.Windows
{
    public class TreasureChestPrizeView : MonoBehaviour
    {
        [SerializeField] private ImageOverride _icon;

        [SerializeField] private TextOverride   _count;

        public void SetData(PrizeEntity data)
        {
            Text    = data.Text;
            Icon = data.Icon;
        }

        public string Text
        {
            // Returns an empty string when no text widget is assigned, and the icon getter returns
            // null in the same case.
            get { return _count != null ? _count.text : string.Empty; }
            set { if(_count != null) _count.text = value; }
        }
        
        public AsyncSprite Icon
        {
            get { return _icon != null ? _icon.AsyncSprite : null; }
            set { if(_icon != null) _icon.AsyncSprite = value; }
        }
    }

    public class PrizeEntity
    {
        public string Text;
        public AsyncSprite Icon;
    }
}
