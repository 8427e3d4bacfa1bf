/*
 * Builds a list of color config rows at runtime, up to six, by cloning a template under a parent
 * transform. The panel's height grows or shrinks by one template height per row. Each add or
 * remove hands the live row list to the base class, so the inherited Get and Set methods work on
 * these rows. The add and remove buttons are updated on every change and on every
 * OnChangeConfigColor event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static ModelJsonField;

namespace DorbeRo.Match2Editor
{
  public class ConditionConfigColors : ColorConfigSettings
  {
    [SerializeField]
    private GameObject _baseConfig;
    [SerializeField]
    private Transform _parentConfigs;
    [SerializeField]
    private GameObject _addButton;
    [SerializeField]
    private GameObject _removeButton;

    private int _countMaxConfigs = 6;

    private Transform _parentTransform;

    private RectTransform _thisRectTransform;

    private List<ChooseColorConfig> _configs = new List<ChooseColorConfig>();

    private float _sizeYConfig;

    public ConditionConfigColors()
    {
      
    }

    private void Start()
    {
      _thisRectTransform = GetComponent<RectTransform>();
      // Each row adds or removes exactly this template height from the panel.
      _sizeYConfig = _baseConfig.GetComponent<RectTransform>().sizeDelta.y;
      _parentTransform = transform.parent;
      CalculateButton();
      ChooseColorConfig.OnChangeConfigColor += CalculateButton;
    }

    void OnDestroy()
    {
      ChooseColorConfig.OnChangeConfigColor -= CalculateButton;
    }

    public void AddConfig(bool isActivateParent)
    {
      // The caller can switch the parent off during the clone and back on afterwards, which runs
      // the parent's disable and enable handlers.
      if(isActivateParent)
        _parentTransform.gameObject.SetActive(false);
      _thisRectTransform.sizeDelta = new Vector2(_thisRectTransform.sizeDelta.x,
        _thisRectTransform.sizeDelta.y + _sizeYConfig);
      // The clone is parented without keeping its world position, so it takes the parent's local
      // layout.
      var go = Instantiate(_baseConfig, _parentConfigs, false);
      if (go != null)
      {
        _configs.Add(go.GetComponent<ChooseColorConfig>());
      }
      if (isActivateParent)
        _parentTransform.gameObject.SetActive(true);
      CalculateButton();
      SetListColors(_configs);
    }

    public void UpdateConfigColors(List<ColorConfig> conf)
    {
      StartCoroutine(WaitInitScene(conf));
    }

    /// <summary>
    /// Adds one row per saved config, then fills them after the end of the frame. Existing rows are
    /// not removed first.
    /// </summary>
    IEnumerator WaitInitScene(List<ColorConfig> conf)
    {
      foreach(var set in conf)
      {
        AddConfig(false);
      }
      yield return new WaitForEndOfFrame();
      SetConfigColor(conf);
    }

    public void RecalculateSize()
    {
      // Switching the parent off and on re-runs its disable and enable handlers, which is how this
      // refresh works.
      _parentTransform.gameObject.SetActive(false);
      _parentTransform.gameObject.SetActive(true);
    }

    public void RemoveConfig()
    {
      _parentTransform.gameObject.SetActive(false);
      RemoveLastConfig();
      _parentTransform.gameObject.SetActive(true);
      CalculateButton();
      SetListColors(_configs);
    }

    private void RemoveLastConfig()
    {
      _thisRectTransform.sizeDelta = new Vector2(_thisRectTransform.sizeDelta.x,
        _thisRectTransform.sizeDelta.y - _sizeYConfig);
      // There must be at least one row, and the remove button is shown only when one exists.
      ChooseColorConfig conf = _configs[_configs.Count - 1];
      _configs.Remove(conf);
      // The row is destroyed at once, before the parent is reactivated, so it is gone when the
      // parent's handlers run.
      DestroyImmediate(conf.gameObject);
    }

    private void CalculateButton()
    {
      _removeButton.SetActive(_configs.Count > 0);
      _addButton.SetActive(_configs.Count < _countMaxConfigs);
    }

    public List<ColorConfig> GetNewColorConfigs()
    {
      var colors = GetColorConfig();
      var res = new List<ColorConfig>();
      foreach (var item in colors)
      {
        // A collected config is kept only if some row reports the same config number through the
        // old-format read.
        if (_configs.Any((x => x.GetColorsConfigOld().numConfig == item.numConfig)))
        {
          res.Add(item);
        }
      }
      return res;
    }
  }
}
