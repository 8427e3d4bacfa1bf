/*
 * Edits the shares of horizontal and vertical line power-ups as two linked inputs. After each
 * finished edit the two values are kept between 1 and 99 and add up to 100. The values are read
 * and written as a pair of PowerUp entries typed "lineHor" and "lineVert".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2Editor.Common;

namespace DorbeRo.Match2Editor
{
  public class ChoosePowerUpLine : MonoBehaviour
  {
    [SerializeField]
    private InputField _horPowerUp;

    [SerializeField]
    private InputField _vertPowerUp;

    private int countHor = 50;
    private int countVert = 50;

    public ChoosePowerUpLine()
    {
      
    }

    void OnEnable()
    {
      _horPowerUp.onEndEdit.AddListener(ChangeValueHor);
      _vertPowerUp.onEndEdit.AddListener(ChangeValueVert);
      // Re-enabling the panel shows the last stored counts again.
      _horPowerUp.text = countHor.ToString();
      _vertPowerUp.text = countVert.ToString();
    }

    void OnDisable()
    {
      _horPowerUp.onEndEdit.RemoveListener(ChangeValueHor);
      _vertPowerUp.onEndEdit.RemoveListener(ChangeValueVert);
    }

    private void ChangeValueHor(string value)
    {
      int parsed;
      // Unparsable text keeps the previous value. For example, entering 130 clamps to 99, and
      // vertical becomes 1. Entering 0 clamps to 1, and vertical becomes 99.
      countHor = Mathf.Clamp(int.TryParse(value, out parsed) ? parsed : countHor, 1, 99);
      countVert = Mathf.Clamp(100 - countHor, 1, 99);
      _vertPowerUp.text = countVert.ToString();
      // The edited field is rewritten too, so a clamped or rejected entry is replaced by the
      // stored value.
      _horPowerUp.text = countHor.ToString();
    }

    private void ChangeValueVert(string value)
    {
      int parsed;
      countVert = Mathf.Clamp(int.TryParse(value, out parsed) ? parsed : countVert, 1, 99);
      countHor = Mathf.Clamp(100 - countVert, 1, 99);
      _horPowerUp.text = countHor.ToString();
      _vertPowerUp.text = countVert.ToString();
    }

    /// <summary>
    /// Without saved data the shares are 50/50.
    /// </summary>
    public void SetSettings(List<global::PowerUp> powerUp)
    {
      if (powerUp == null)
      {
        countHor = 50;
        countVert = 50;
        _horPowerUp.text = "50";
        _vertPowerUp.text = "50";
        return;
      }
      foreach (var pw in powerUp)
      {
        // Any type containing "lineHor" sets the horizontal share, and every other entry sets
        // vertical. Loaded values are not clamped or balanced to 100.
        if (pw.type.Contains("lineHor"))
        {
          countHor = pw.percent;
          _horPowerUp.text = countHor.ToString();
        }
        else
        {
          countVert = pw.percent;
          _vertPowerUp.text = countVert.ToString();
        }
      }
    }

    /// <summary>
    /// Always returns two entries, horizontal first and then vertical.
    /// </summary>
    public List<PowerUp> GetSettings()
    {
      var res = new List<global::PowerUp>();
      var pUpHor = new global::PowerUp();
      pUpHor.type = "lineHor";
      pUpHor.percent = countHor;
      var pUpVert = new global::PowerUp();
      pUpVert.type = "lineVert";
      pUpVert.percent = countVert;
      res.Add(pUpHor);
      res.Add(pUpVert);
      return res;
    }
  }
}
