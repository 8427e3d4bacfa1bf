/*
 * Object exposing a transform plus settable selected and preSelected flags.
 */
namespace UnityEngine.UI.Extensions
{
    public interface IBoxSelectable
    {
        bool selected { get; set; }
        Transform transform { get; }
        bool preSelected { get; set; }
    }
}
