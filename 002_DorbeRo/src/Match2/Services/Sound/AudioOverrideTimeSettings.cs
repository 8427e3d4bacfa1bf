/*
 * Maps a sound name to its override time: 0.15 for TargetHit, 0.3 for PowerUpCreate and
 * PowerUpFlight, and 1 for every other name.
 */
namespace Match2.Services.Sound
{
    public static class AudioOverrideTimeSettings
    {
        public static float GetOverrideTime(SoundName soundName)
        {
            switch (soundName)
            {
                case SoundName.TargetHit:
                    return 0.15f;
                case SoundName.PowerUpCreate:
                case SoundName.PowerUpFlight:
                    return 0.3f;
                default:
                    return 1;
            }
        }
    }
}
