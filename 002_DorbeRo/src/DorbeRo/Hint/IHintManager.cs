/*
 * Hint display styles, plus a contract to show a hint from HintData and hide it.
 */
namespace DorbeRo.Hint
{
    public enum HintType
    {
        MessageField,
        Message,
        Bubble,
        Processing,
        Dialogue
    }

    public interface IHintManager
    {
        void Notify(HintData data);
        void HideNotification();
    }
}
