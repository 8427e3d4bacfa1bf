/*
 * Gives the butterfly a random tilt and then fires its animator trigger, once per call.
 */
using UnityEngine;

public class ButterflyInnerView : MonoBehaviour
{
    private static readonly int _animate = Animator.StringToHash("Animate");
    [SerializeField]
    private Animator animator;

    public void Animate()
    {
        // Random.Range over ints excludes the upper bound, so this yields only 0 or 1, a tilt of
        // -12 or +12 degrees.
        switch (Random.Range(0, 2))
        {
            case 0:
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, -12));

                break;
            case 1:
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, 12));
                break;
        }
        animator.SetTrigger(_animate);
    }
}
