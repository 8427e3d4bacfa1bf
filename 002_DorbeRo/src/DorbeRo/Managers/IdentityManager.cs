/*
 * Holds the player's identity. PlayerId is read from the device on every access and is never
 * stored, while DeviceId and ChosenAccount are saved and restored through the save DTO. Listeners
 * subscribed through OnChange run only when RaiseOnChange is called.
 */
using System;
using System.Text;

namespace DorbeRo.Managers
{
    public class IdentityManager : IIdentityManager, ISavableManager
    {
        private readonly OneListener _changeListener = new OneListener();

        public IdentityManager()
        {
            Reset();
        }

        #region PROPERTY

        public event Action OnChange
        {
            add { _changeListener.Add(value); }
            remove { _changeListener.Remove(value); }
        }

        public string PlayerId
        {
            get { return DeviceUtilities.GetDeviceId(); }
        }

        public long DeviceId { get; set; }
        public string ChosenAccount { get; set; }

        #endregion

        #region METHODS

        public void RaiseOnChange()
        {
            _changeListener.SafeInvoke();
        }

        #endregion


        public void Reset()
        {
            // -1 and null are the unset defaults, used by the constructor and by a failed restore.
            DeviceId = -1;
            ChosenAccount = null;
        }

        #region SAVE_SUPPORT

        public object GetSaveDTO()
        {
            return new IdentitySaveDTO
            {
                DeviceId = DeviceId,
                ChosenAccount = ChosenAccount
            };
        }

        public void ApplySaveDTO(object save)
        {
            // A null or differently typed save falls back to those defaults instead of keeping the
            // old values.
            var dto = save as IdentitySaveDTO;
            if (dto != null)
            {
                DeviceId = dto.DeviceId;
                ChosenAccount = dto.ChosenAccount;
            }
            else
            {
                Reset();
            }
        }

        #endregion
    }

    [Serializable]
    public class IdentitySaveDTO : ManagerSaveDTOBase
    {
        /// <summary>
        /// GetSaveDTO fills only DeviceId and ChosenAccount, so this property keeps whatever the
        /// DTO was given elsewhere.
        /// </summary>
        public string PlayerId { get; set; }
        public long DeviceId { get; set; }
        public string ChosenAccount { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine(" - Identity Save - ");
            sb.AppendLine("player id      : " + PlayerId);
            sb.AppendLine("device id      : " + DeviceId);
            sb.AppendLine("chosen account : " + ChosenAccount);
            return sb.ToString();
        }
    }
}
