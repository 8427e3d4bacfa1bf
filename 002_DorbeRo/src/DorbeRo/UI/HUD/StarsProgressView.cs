/*
 * Stars progress widget. It sets the progress slider, toggles the panel, shows or hides each
 * star's active marker, positions stars and exposes the bezier component.
 */
using System.Collections.Generic;
using Traveling;
using Traveling.StarsProgress;
using Traveling.UI.Components;
using Traveling.UI.Screens;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;
using DorbeRo.Controls.ControlContainers;
using DorbeRo.Enums;
using DorbeRo.Managers;

namespace DorbeRo.UI.HUD
{
    public class StarsProgressView : MonoBehaviour
    {
        [SerializeField] private GameObject _panelGo_progress;

        [SerializeField] private SliderOverride _progressBar;
        [SerializeField] private List<StarItem> _stars;
        [SerializeField] private BezierBehaviour _bezier;

        public void SetProgressFill(float fill)
        {
            _progressBar.value = fill;
        }

        public void SetPanelActive(bool b)
        {
            // _panelGo_progress is already a GameObject, so .gameObject returns the same object.
            _panelGo_progress.gameObject.SetActive(b);
        }

        /// <summary>
        /// An index at or past the list size is ignored, and so is a null entry. A negative index
        /// still throws.
        /// </summary>
        public void ActivateStar(int index)
        {
            if (index < _stars.Count && _stars[index] != null)
            {
                _stars[index].ActiveGO.SetActive(true);
            }
        }

        /// <summary>
        /// There is no bounds check here, so the index must be within the star list.
        /// </summary>
        public void DeactivateStar(int needActivateStarIndex)
        {
            if (_stars[needActivateStarIndex] != null)
            {
                _stars[needActivateStarIndex].ActiveGO.SetActive(false);
            }
        }

        /// <summary>
        /// Sets the star's RectTransform anchored position, including z. The index must be within
        /// the star list.
        /// </summary>
        public void SetStarAnchoredPos(int starIndex, Vector3 ancorPos)
        {
            _stars[starIndex].rt.anchoredPosition3D = ancorPos;
        }

        public BezierBehaviour Bezier => _bezier;
    }
}
