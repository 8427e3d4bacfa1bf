/*
 * Extends the color panel with an enable toggle, a fixed set of integer weight inputs, a condition
 * type that identifies the panel, and a nested ConditionConfigColors list of config rows. The
 * nested list is a component on the same object. SetColorCondition fills all of these from a saved
 * ColorCondition, GetColorsCondition reads them back, and ResetSetings clears the colors, weights
 * and enable flag.
 */
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2Editor.Common;
using static EnumsGame;
using static ModelJsonField;

namespace DorbeRo.Match2Editor
{
  public class ChooseColorConditions : ChooseColor
  {
    [SerializeField]
    private Toggle isEnable;
    /// <summary>
    /// The ColorConditionsSettings container matches saved conditions to panels by this value.
    /// </summary>
    public ColorConditions condition;

    [SerializeField]
    private InputField[] valueWeight;

    private ConditionConfigColors _configColors;

    public ChooseColorConditions()
    {
     
    }

    void Awake()
    {
      _configColors = gameObject.GetComponent<ConditionConfigColors>();
    }

    public void SetColorCondition(ColorCondition optionsColor)
    {
      SetColorEnum(optionsColor.optionColor);
      isEnable.isOn = true;
      // Weights load only when the saved array is no longer than the field array; a longer
      // saved array would index past the fields.
      if (optionsColor.valueWeight.Length <= valueWeight.Length)
      {
        for (int i = 0; i < optionsColor.valueWeight.Length; i++)
        {
          valueWeight[i].text = optionsColor.valueWeight[i].ToString();
        }
      }
      _configColors.UpdateConfigColors(optionsColor.colorConfig);
    }

    public void RecalculateSize()
    {
      _configColors.RecalculateSize();
    }

    public ColorCondition GetColorsCondition()
    {
      ColorCondition data = new ColorCondition();
      data.optionColor = GetColorsEnum();
      data.typeCondition = condition;
      data.valueWeight= new int[valueWeight.Length];
      for (int i = 0; i < valueWeight.Length; i++)
      {
        // TryParse writes 0 for empty or non-numeric text, so reading never throws. Every weight
        // field yields a value.
        int.TryParse(valueWeight[i].text, out data.valueWeight[i]);
      }
      data.colorConfig = _configColors.GetNewColorConfigs();
      return data;
    }

    public bool IsEnable()
    {
      return isEnable.isOn;
    }

    /// <summary>
    /// The nested config rows are left untouched.
    /// </summary>
    public void ResetSetings()
    {
      ResetItems();
      isEnable.isOn = false;
      for (int i = 0; i < valueWeight.Length; i++)
      {
        valueWeight[i].text = "0";
      }
    }
  }
}
