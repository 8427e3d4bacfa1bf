/*
 * Parameters for a confirmation dialog: texts, dialog type, callbacks for confirm, close and
 * background tap, and behaviour flags. Every field is readonly, so the values are fixed at
 * construction.
 */
using Base.Managers;

namespace DorbeRo.UI.WindowsBase
{
  public sealed class ConfirmationWindowData : WindowData
  {
    public readonly string Title;
    public readonly string Message;
    public readonly string ButtonText;
    public readonly ConfirmationWindowType WindowType;
    /// <summary>
    /// Receives the confirmCallback argument.
    /// </summary>
    public readonly ConfirmationWindowCallback CallAction;
    public readonly ConfirmationWindowCallback CloseCallback;
    public readonly ConfirmationWindowCallback BackgroundCallback;
    public readonly bool GoBackAfterConfirmation;
    public readonly bool Blocking;
    public readonly bool UnsubscribeCallback;

    public ConfirmationWindowData(
      string title, 
      string confirmText,
      string buttonText,
      ConfirmationWindowType windowType,
      ConfirmationWindowCallback confirmCallback,
      ConfirmationWindowCallback closeCallback = null,
      ConfirmationWindowCallback backgroundCallback = null, 
      bool goBackAfterConfirmation = false,
      bool blocking = false, 
      bool unsubscribeCallback = true)
    {
      Title = title;
      // The message comes from the confirmText argument.
      Message = confirmText;
      ButtonText = buttonText;
      WindowType = windowType;
      CallAction = confirmCallback;
      CloseCallback = closeCallback;
      BackgroundCallback = backgroundCallback;
      GoBackAfterConfirmation = goBackAfterConfirmation;
      Blocking = blocking;
      // CloseAsBack is an inherited WindowData member, forced to false for every confirmation
      // dialog.
      CloseAsBack = false;
      // Defaults to true unless the caller passes false.
      UnsubscribeCallback = unsubscribeCallback;
    }
  }
}
