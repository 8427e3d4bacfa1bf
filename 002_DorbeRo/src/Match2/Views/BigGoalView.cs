/*
 * Item view that adds a list of gradation animators, assigned in the inspector and exposed
 * read-only.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match2.Views
{
    public class BigGoalView : BaseItemView
    {
        [SerializeField]
        private List<Animator> _gradations;

        public List<Animator> Gradations => _gradations;
    }
}
