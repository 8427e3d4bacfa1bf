/*
 * Abstract base with no members of its own, from which tutorial views such as the slide arrow view
 * derive.
 */
using UnityEngine;

namespace DorbeRo.UI.Tutorial
{
    public abstract class TutorialView : Core.BehaviourComponent
    {
    }
}
