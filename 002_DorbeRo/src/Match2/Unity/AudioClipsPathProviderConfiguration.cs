/*
 * Builds resource paths for audio clips from a base folder chosen by the configuration type.
 */
namespace Match2.Unity
{
    using Services;
    using Services.Sound;
    using UnityEngine;
    using global::System;
    using global::System.IO;

    public class AudioClipsPathProviderConfiguration
    {
        string _pathToSoundFolder;

        public AudioClipsPathProviderConfiguration(TypeConfig typeConfig)
        {
            Config(typeConfig);
        }

        /// <summary>
        /// Only TypeConfig.Default is supported. Any other value throws
        /// ArgumentOutOfRangeException, so the object is never built with its folder unset.
        /// </summary>
        void Config(TypeConfig typeConfig)
        {
            switch (typeConfig)
            {
                case TypeConfig.Default:

                    _pathToSoundFolder = "Match2/Audio";

                    break;
                default:
                    throw new ArgumentOutOfRangeException("typeConfig", typeConfig, null);
            }
        }

        /// <summary>
        /// The path joins the folder, the channel name and the sound name, with no file extension.
        /// For example, channel A and sound B give Match2/Audio/A/B, using the platform's
        /// separator. The path is also written to the Unity log on every call.
        /// </summary>
        public string GetPath(AudioClipChannel channel, SoundName soundName)
        {
            Debug.Log(Path.Combine(Path.Combine(_pathToSoundFolder, channel.ToString()), soundName.ToString()));
            return Path.Combine(Path.Combine(_pathToSoundFolder, channel.ToString()), soundName.ToString());
        }
    }
}
