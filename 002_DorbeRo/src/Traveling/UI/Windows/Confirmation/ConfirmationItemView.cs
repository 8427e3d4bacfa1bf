/*
 * Simple confirmation item views: one holds an icon, and a subclass adds a count text. Their
 * properties both read and replace the serialized references.
 */
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.UI.Components.Buttons.Abstractions;

namespace Traveling.UI.Windows.Confirmation
{
  public class ConfirmationItemView : MonoBehaviour
  {
    [SerializeField] private ImageOverride _icon;

    public ImageOverride Icon
    {
      get { return _icon; }
      set { _icon = value; }
    }
  }

  public class ConfirmationItemWithText : ConfirmationItemView
  {
    [SerializeField] private TextOverride _countText;

    public TextOverride CountText
    {
      get { return _countText; }
      set { _countText = value; }
    }
  }
}
