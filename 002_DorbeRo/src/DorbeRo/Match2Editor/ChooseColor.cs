/*
 * Drives a color-selection panel in which each color row has a toggle and a percent input, and the
 * checked rows make up a color mix. Changing an input re-sums the checked percents into the total
 * label, which turns red above 100. An optional random toggle fills the checked rows with random
 * integer shares that add up to 100 and locks their inputs. The Get methods read checked rows into
 * saved models, and the Set methods write saved models back into the rows. Color identity comes
 * from the ColorEnum component on each toggle's object, either as a name string or as an enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2Editor.Common;
using static ModelJsonField;

namespace DorbeRo.Match2Editor
{
  public class ChooseColor : BaseToogleItem
  {
    [SerializeField]
    protected Text _total;
    [SerializeField]
    private Toggle _randomSeed;
    /// <summary>
    /// Looked up by type in the scene on each enable, and asked to refresh its colors after
    /// selections change.
    /// </summary>
    private ElementColorChooseControlInStart _colorController;
    private List<ColorEnum> _colorsEnum = new List<ColorEnum>();

    public ChooseColor()
    {
      
    }

    protected override void OnEnable()
    {
      base.OnEnable();
      if (_randomSeed != null)
        _randomSeed.onValueChanged.AddListener(GenerateRandomSeed);
      _colorController = FindObjectOfType<ElementColorChooseControlInStart>();
    }

    protected override void OnDisable()
    {
      base.OnDisable();
      if (_randomSeed != null)
        _randomSeed.onValueChanged.RemoveListener(GenerateRandomSeed);
    }

    private void Start()
    {
      ResetItems();
      // Start uses the controller found in OnEnable, so the controller must exist in the scene
      // before Start runs.
      _colorController.UpdateColors();
      ChangePercent(0);
    }

    private void ChangePercent(int percent)
    {
      if (_total == null)
        return;
      _total.text = percent.ToString();
      // The total stays black up to and including 100 and turns red from 101.
      _total.color = int.Parse(_total.text) > 100 ? Color.red : Color.black;
    }

    protected override void ChangeValueInputTextColor(string valueChange)
    {
      // Only checked rows count toward the total, and each one's input text must parse as an
      // integer or int.Parse throws.
      var list = _optionsToogleInput.FindAll(
        x => x.toggle.isOn == true);
      var percent = list.Sum(x => int.Parse(x.input.text));
      ChangePercent(percent);
    }

    protected override void ActivateToggle(bool isActive)
    {
      base.ActivateToggle(isActive);
      foreach (var item in _colorsEnum)
        item.imageCheck.enabled = false;
      _colorController.UpdateColors();
      // When random mode is on, toggling a row spreads the shares again over the new set of
      // checked rows.
      if (_randomSeed != null && _randomSeed.isOn == true)
        GenerateRandomSeed(true);
    }

    private void GenerateRandomSeed(bool isActive)
    {
      var list = _optionsToogleInput.FindAll(
        x => x.toggle.isOn == true);
      // With no checked rows there is nothing to share out, so the rows are reset and the total
      // drops to 0 whether random mode was switched on or off.
      if (list.Count <= 0)
      {
        ResetItems();
        ChangePercent(0);
        return;
      }
      if (isActive == true)
      {
        // Three passes give each row a random amount below an even share of what is still
        // unassigned, and then the leftover is handed out one point at a time. For example, with 3
        // rows the first pass uses a cap of 33 and might add 10, 20 and 30 (total 60). The second
        // pass caps at 13 and adds 5, 12 and 0 (total 77). The third caps at 7 and adds 6, 1 and 3
        // (total 87). The last 13 points then go to rows picked at random, so the result is 100.
        int totalRandomPercent = 100;
        int subPercent = totalRandomPercent / list.Count;
        // The seed is the millisecond part of the current time, so runs started in the same
        // millisecond of different seconds get the same split.
        var random = new System.Random(DateTime.Now.Millisecond);

        int getValue = 0;
        int total = 0;
        var percentValues = new List<int>(list.Count);
        for (int j = 0;j < list.Count;j++)
          percentValues.Add(0);
        for (int p = 0; p < 3; p++)
        {
          for (int i = 0; i < list.Count; i++)
          {
            // Random.Next(n) returns a value from 0 to n-1. Each pass therefore adds less than the
            // remainder and total stays below 100. When subPercent is 0, for example with more
            // than 100 rows, the pass adds nothing.
            getValue = random.Next(subPercent);
            percentValues[i] += getValue;
            total += getValue;
          }
          getValue = totalRandomPercent - total;
          subPercent = getValue / list.Count;
        }
        if (getValue > 0)
        {
          for (int j = 0; j < getValue; j++)
          {
            var index = random.Next(0, list.Count);
            percentValues[index]++;
            total++;
          }
        }
        for (int i = 0; i < list.Count; i++)
        {
          list[i].input.text = percentValues[i].ToString();
          // Generated values are locked so that manual edits cannot break the 100 total. Turning
          // random mode off unlocks them again.
          list[i].input.interactable = false;
        }
        ChangePercent(total);
      }
      else
      {
        ResetItems();
        ChangePercent(0);
        for (int i = 0; i < list.Count; i++)
        {
          list[i].input.interactable = true;
        }
      }
    }

    public List<OptionColorOld> GetColors()
    {
      var optionColor = new List<OptionColorOld>();
      var options = _optionsToogleInput.FindAll(
        x => x.toggle.isOn == true);
      foreach (var opt in options)
      {
        var colorOption = new OptionColorOld();
        // The saved color is the name string from the toggle object's ColorEnum component, which
        // is the older format.
        colorOption.color = opt.toggle.gameObject.GetComponent<ColorEnum>().GetColorName();
        colorOption.percent = int.Parse(opt.input.text);
        optionColor.Add(colorOption);
      }
      return optionColor;
    }

    public List<ModelJsonField.OptionColor> GetColorsEnum()
    {
      var optionColor = new List<ModelJsonField.OptionColor>();
      var options = _optionsToogleInput.FindAll(
        x => x.toggle.isOn == true);
      foreach (var opt in options)
      {
        var colorOption = new ModelJsonField.OptionColor();
        // The saved color is the enum value, which is the format SetColorEnum matches on.
        colorOption.color = opt.toggle.gameObject.GetComponent<ColorEnum>().GetColorEnum();
        colorOption.percent = int.Parse(opt.input.text);
        optionColor.Add(colorOption);
      }
      return optionColor;
    }

    public void SetColor(List<OptionColorOld> optionColor)
    {
      foreach (var opt in _optionsToogleInput)
      {
        var colorBehaviour = opt.toggle.gameObject.GetComponent<ColorEnum>();
        opt.toggle.isOn = false;
        opt.input.text = "0";
        // Every row is first cleared to unchecked with text "0", so colors missing from the saved
        // list end up unchecked.
        if (optionColor != null)
        {
          foreach (var selectColor in optionColor)
          {
            // The name match is a substring check and the first saved entry that matches wins.
            if (selectColor.color.Contains(colorBehaviour.GetColorName()))
            {
              opt.toggle.isOn = true;
              opt.input.text = selectColor.percent.ToString();
              break;
            }
          }
        }
        // The refresh runs once per row, inside the loop.
        _colorController.UpdateColors();
      }
    }

    public void SetColorEnum(List<ModelJsonField.OptionColor> optionColor)
    {
      foreach (var opt in _optionsToogleInput)
      {
        var colorBehaviour = opt.toggle.gameObject.GetComponent<ColorEnum>();
        opt.toggle.isOn = false;
        opt.input.text = "0";
        if (optionColor != null)
        {
          // The match is by exact enum value, and FindIndex takes the first saved entry with that
          // color.
          var list = optionColor.FindIndex(x => x.color ==
            colorBehaviour.GetColorEnum());
          if (list >= 0)
          {
            opt.toggle.isOn = true;
            opt.input.text = optionColor[list].percent.ToString();
          }
        }
        _colorController.UpdateColors();
      }
    }
  }
}
