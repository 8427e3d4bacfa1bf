/*
 * Moves a cursor object with the mouse and hands its position and clicks to VRInputModule.
 * Entering and leaving trigger colliders sends enter and exit events and tracks the last entered
 * collider. A left click submits on that collider.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Extensions/VR Cursor")]
	public class VRCursor : MonoBehaviour
	{
	    public float xSens;
		public float ySens;
		private Collider currentCollider;

		void Update()
		{
		    Vector3 move;
		    move.x = Input.mousePosition.x * xSens;
		    // Example: mouse (400, 300) with both sensitivities 0.01 gives x = 4 and y = 3 − 1 =
		    // 2; z stays unchanged.
		    move.y = Input.mousePosition.y * ySens - 1.0f;
		    move.z = transform.position.z;
            transform.position = move;

		    VRInputModule.cursorPosition = transform.position;

		    if (Input.GetMouseButtonDown(0))
		    {
		        if (currentCollider)
		        {
                    VRInputModule.PointerSubmit(currentCollider.gameObject);
		        }
		    }

        }

        void OnTriggerEnter(Collider other)
		{
		    VRInputModule.PointerEnter(other.gameObject);
            currentCollider = other;
		}

        void OnTriggerExit(Collider other)
        {
            VRInputModule.PointerExit(other.gameObject);
            // Clears only when leaving the tracked collider, so exiting an older overlap keeps a
            // newer one targeted.
            if (currentCollider == other)
            {
                currentCollider = null;
            }
        }
	}

}
