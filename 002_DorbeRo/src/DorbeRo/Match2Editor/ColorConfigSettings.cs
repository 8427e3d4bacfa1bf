/*
 * Holds a list of config rows and turns it into saved color configs, in either the old name-based
 * format or the enum-based format. Rows with no checked color or with config number 0 are left
 * out. Loading is by position: row i gets saved entry i, and rows without an entry are reset.
 * Subclasses can replace the row list through SetListColors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DorbeRo.Match2Editor.Common;
using static ModelJsonField;

namespace DorbeRo.Match2Editor
{
  public class ColorConfigSettings : MonoBehaviour
  {
    [SerializeField]
    private List<ChooseColorConfig> _configColors;

    protected void SetListColors(List<ChooseColorConfig> configs)
    {
      _configColors = configs;
    }

    /// <summary>
    /// A row is kept only if it has at least one checked color and a config number other than 0.
    /// </summary>
    public List<ColorConfigOld> GetColorConfigOld(bool isShowMessage = true)
    {
      var configs = new List<ColorConfigOld>();
      foreach (var conf in _configColors)
      {
        var item = conf.GetColorsConfigOld();
        if (item.optionColor != null && item.optionColor.Count > 0)
        {
          if (item.numConfig != 0)
          {
            configs.Add(item);
          }
        }
      }
      return configs;
    }

    public List<ColorConfig> GetColorConfig(bool isShowMessage = true)
    {
      var configs = new List<ColorConfig>();
      foreach (var conf in _configColors)
      {
        var item = conf.GetColorsConfig();
        if (item.optionColor != null && item.optionColor.Count > 0)
        {
          if (item.numConfig != 0)
          {
            configs.Add(item);
          }
        }
      }
      return configs;
    }

    public void SetConfigColor(List<ColorConfigOld> optionColor)
    {
      for (int i = 0; i < _configColors.Count; i++)
      {
        // Saved entries beyond the number of rows are ignored.
        if (optionColor != null && optionColor.Count > i)
        {
          _configColors[i].SetColorConfig(optionColor[i]);
        }
        else
        {
          _configColors[i].ResetSetings();
        }
      }
    }

    public void SetConfigColor(List<ColorConfig> optionColor)
    {
      for (int i = 0; i < _configColors.Count; i++)
      {
        if (optionColor != null && optionColor.Count > i)
        {
          _configColors[i].SetColorConfig(optionColor[i]);
        }
        else
        {
          _configColors[i].ResetSetings();
        }
      }
    }

    /// <summary>
    /// Uses the old-format read. The check covers only rows that pass the filter, so config number
    /// 0 is never reported.
    /// </summary>
    public bool IsHasConfig(int num)
    {
      var configs = GetColorConfigOld(false);
      return configs.Any(x => x.numConfig == num);
    }
  }
}
