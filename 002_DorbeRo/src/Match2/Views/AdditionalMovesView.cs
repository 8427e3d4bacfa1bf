/*
 * Item view that shows an extra-moves count in a TextMeshPro label, which can only be written, and
 * exposes a transform for placing particles.
 */
using MVC;
using UnityEngine;
using TMPro;

namespace Match2.Views
{
    public class AdditionalMovesView : BaseItemView
    {
        [SerializeField] private TextMeshPro additionalMovesCount;
        [SerializeField] private Transform particlesContainer;

        public string AdditionalMovesCountText
        {
            set
            {
                additionalMovesCount.text = value;
            }
        }
        
        public Transform ParticlesContainer => particlesContainer;
    }
}
