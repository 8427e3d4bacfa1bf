/*
 * Extends the color panel with a config number and an enable toggle. It fires the shared static
 * OnChangeConfigColor event whenever the config number or any percent changes. It reads and writes
 * two saved formats: ColorConfigOld, which holds color names, and ColorConfig, which holds color
 * enums and an enable flag. ConditionConfigColors creates these rows at runtime and subscribes to
 * the event to update its add and remove buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2Editor.Common;
using static ModelJsonField;

namespace DorbeRo.Match2Editor
{
  public class ChooseColorConfig : ChooseColor
  {
    /// <summary>
    /// The event is static, so a change in any instance notifies every subscriber.
    /// </summary>
    public static Action OnChangeConfigColor;

    [SerializeField]
    private InputField _configNum;
    [SerializeField]
    private Toggle isEnable;

    public ChooseColorConfig()
    {
      
    }

    void Awake()
    {
      _configNum.onValueChanged.AddListener(a =>
        {
          if (OnChangeConfigColor != null)
            OnChangeConfigColor();
        }
      );
    }

    void OnDestroy()
    {
      _configNum.onValueChanged.RemoveListener(a =>
        {
        }
      );
    }

    protected override void ChangeValueInputTextColor(string valueChange)
    {
      base.ChangeValueInputTextColor(valueChange);
      if (OnChangeConfigColor != null)
        OnChangeConfigColor();
    }

    public void SetColorConfig(ColorConfigOld optionColor)
    {
      // The old format has no enable flag, so loading it always turns the row on.
      SetColor(optionColor.optionColor);
      _configNum.text = (optionColor.numConfig).ToString();
      isEnable.isOn = true;
    }

    public void SetColorConfig(ColorConfig optionColor)
    {
      SetColorEnum(optionColor.optionColor);
      _configNum.text = (optionColor.numConfig).ToString();
      isEnable.isOn = optionColor.isEnable;
    }
    
    public ColorConfigOld GetColorsConfigOld()
    {
      var res = new ColorConfigOld();
      res.optionColor = GetColors();
      if (string.IsNullOrEmpty(_configNum.text) == false)
      {
        // If the config number is empty, numConfig keeps its default. Convert.ToInt32 throws on
        // non-numeric text.
        res.numConfig = Convert.ToInt32(_configNum.text);
      }
      return res;
    }

    public ColorConfig GetColorsConfig()
    {
      var res = new ColorConfig();
      res.optionColor = GetColorsEnum();
      res.isEnable = isEnable.isOn;
      if (string.IsNullOrEmpty(_configNum.text) == false)
      {
        res.numConfig = Convert.ToInt32(_configNum.text);
      }
      return res;
    }

    public void ResetSetings()
    {
      ResetItems();
      _configNum.text = "0";
      // A reset row is enabled with config number 0, and config 0 is dropped when configs are
      // collected.
      isEnable.isOn = true;
    }
  }
}
