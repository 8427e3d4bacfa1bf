/*
 * Savable identity: player id, device id and chosen account, with a manual change signal.
 */
namespace DorbeRo.Managers
{
    public interface IIdentityManager : ISavableManager
    {
        string PlayerId { get;}
        long DeviceId { get; set; }
        string ChosenAccount { get; set; }
        void RaiseOnChange();
    }
}
