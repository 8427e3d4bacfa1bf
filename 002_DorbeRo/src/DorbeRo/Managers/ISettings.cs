/*
 * Savable settings for music, sound, notifications and language, each with a settable property and
 * a separate Set method.
 */
namespace DorbeRo.Managers
{
    public interface ISettings :IInitializeManager, ISavableManager
    {
        bool Music { get; set; }
        bool Sound { get; set; }
        bool Notifications { get; set; }
        GameLanguage Language { get; set; }

        void SetMusic(bool value);
        void SetSound(bool value);
        void SetNotifications(bool value);
        void SetLanguage(GameLanguage value);
    }
}
