/*
 * Records the cell positions whose gradation one bomb blast has already lowered, so
 * ReplaceGradation can skip repeats.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match2.System
{
    public class DestroyHead
    {
        private List<Vector2> _notReplaceGradation;

        public DestroyHead()
        {
            _notReplaceGradation = new List<Vector2>();
        }

        public List<Vector2> NotReplaceGradation
        {
            get => _notReplaceGradation;
            set => _notReplaceGradation = value;
        }
    }
}
