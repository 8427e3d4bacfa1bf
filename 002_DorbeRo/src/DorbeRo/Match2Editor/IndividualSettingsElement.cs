/*
 * One element type's frequency and maximum count, each taken from an input field. Empty text reads
 * as 0, and other text must parse as an integer or int.Parse throws. SetSettings writes both
 * fields but leaves the element type as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2Editor.Common;

namespace DorbeRo.Match2Editor
{
  public class IndividualSettingsElement : MonoBehaviour
  {
    [SerializeField]
    public TypeName _typeElement;
    [SerializeField]
    private InputField _frequency;
    [SerializeField]
    private InputField _maxCount;
    
    public IndividualSettingsElement()
    {
    }

    public SettingsElements GetSettings()
    {
      var el = new SettingsElements();
      el.type = _typeElement;
      el.frequency = string.IsNullOrEmpty(_frequency.text) ? 0 : int.Parse(_frequency.text);
      el.maxCount = string.IsNullOrEmpty(_maxCount.text) ? 0 : int.Parse(_maxCount.text);
      return el;
    }

    public void SetSettings(SettingsElements settings)
    {
      _frequency.text = settings.frequency.ToString();
      _maxCount.text = settings.maxCount.ToString();
    }

    public void ResetSettings()
    {
      _frequency.text = "0";
      _maxCount.text = "0";
    }
  }
}
