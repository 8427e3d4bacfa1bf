/*
 * Shows the privacy policy with open and close sounds silenced. Closing it, through agree or
 * close, calls Game.AcceptPrivacyPolicy half a second later through a DOTween delayed call.
 */
using DG.Tweening;

public class PrivacyPolicyPopUp : BehaviourPopUp
{
    public override void Show()
    {
        EnabledPopUp();
        base.Show();
    }

    public void OnAgreeClicked()
    {
        CloseButton();
    }

    public override void CloseButton()
    {
        base.CloseButton();
        DOVirtual.DelayedCall(0.5f, Game.AcceptPrivacyPolicy);
    }

    protected override void PlayCloseSound()
    { }

    protected override void PlayOpenSound()
    { }
}
