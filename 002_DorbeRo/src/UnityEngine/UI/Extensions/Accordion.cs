/*
 * Stores the transition mode and duration for an accordion group, and its attributes make Unity
 * add a vertical layout group, content size fitter and toggle group alongside it.
 */
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
	[RequireComponent(typeof(VerticalLayoutGroup))]
	[RequireComponent(typeof(ContentSizeFitter))]
	[RequireComponent(typeof(ToggleGroup))]
	[AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
	public class Accordion : MonoBehaviour	{

		public enum Transition
		{
			Instant,
			Tween
		}

		[SerializeField] private Transition m_Transition;
		[SerializeField] private float m_TransitionDuration = 0.3f;

		public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
		public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }
	}

}
