/*
 * Pairs an AnimationStates value with a Unity Animator in a serializable struct.
 */
namespace Match2.Elements
{
    [global::System.Serializable]
    public struct MultiCellViewData
    {
        public AnimationStates State;
        public UnityEngine.Animator Animator;
    }

    public enum AnimationStates
    {
        Shake,
        Rotate,
        Disapear,
        Destroy
    }
}
