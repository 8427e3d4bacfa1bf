/*
 * Reads and writes two difficulty flags, hard and super hard, as a two-item bool list in that
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Match2Editor
{
  public class ComplexityLevelController : MonoBehaviour
  {
    [SerializeField]
    private Toggle _togleHard;
    [SerializeField]
    private Toggle _togleSuperHard;
    private List<bool> _complexities;

    public ComplexityLevelController()
    {
    }

    public List<bool> GetLevelComplexity()
    {
      _complexities = new List<bool>();
      _complexities.Add(_togleHard.isOn);
      _complexities.Add(_togleSuperHard.isOn);
      return _complexities;
    }

    public void SetLevelComplexity(List<bool> complexities)
    {
      // First and Last are used, so a one-item list sets both toggles to the same value. An empty
      // list throws.
      _togleHard.isOn = complexities.First();
      _togleSuperHard.isOn = complexities.Last();
    }
  }
}
