/*
 * Holds one condition panel per condition type. It collects the enabled panels into saved
 * ColorCondition entries and loads saved entries into the panel whose type matches. After loading
 * it waits for the end of the frame and refreshes the layout of the nested config rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static ModelJsonField;

namespace DorbeRo.Match2Editor
{
  public class ColorConditionsSettings : MonoBehaviour
  {
    [SerializeField]
    private List<ChooseColorConditions> _conditionsColors;

    public ColorConditionsSettings()
    {
      
    }

    public List<ColorCondition> GetColorConditions(bool isShowMessage = true)
    {
      var res = new List<ColorCondition>();
      foreach (var conditions in _conditionsColors)
      {
        if (conditions.IsEnable())
        {
          var item = conditions.GetColorsCondition();
          // An enabled panel whose weight array is empty is left out.
          if (item.valueWeight != null && item.valueWeight.Length > 0)
          {
            res.Add(item);
          }
        }
      }
      return res;
    }

    public void SetConditionsColor(List<ColorCondition> optionColor)
    {
      // Every panel is reset first, so types absent from the saved list end up disabled.
      for (int j = 0; j < _conditionsColors.Count; j++)
      {
        _conditionsColors[j].ResetSetings();
      }
      if (optionColor != null && optionColor.Count > 0)
      {
        for (int i = 0; i < optionColor.Count; i++)
        {
          // Saved entries with no panel of their type are skipped.
          var find = _conditionsColors.FindIndex(x => x.condition == optionColor[i].typeCondition);
          if (find >= 0)
          {
            _conditionsColors[find].SetColorCondition(optionColor[i]);
          }
        }
        StartCoroutine(RecalculateSize());
      }
    }

    private IEnumerator RecalculateSize()
    {
      yield return new WaitForEndOfFrame();
      // Only the first panel is refreshed, so the list must hold at least one panel when any
      // condition is loaded.
      _conditionsColors[0].RecalculateSize();
    }
  }
}
