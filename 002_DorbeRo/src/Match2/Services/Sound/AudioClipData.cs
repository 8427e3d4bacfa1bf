/*
 * A plain record for one sound: its clip, sound name, channel, volume, override time and loop
 * flag.
 */
using UnityEngine;

namespace Match2.Services.Sound
{
	public class AudioClipData
	{
		public AudioClip clip;
		public SoundName soundName;
		public AudioClipChannel clipChannel;
		public float volume;
		public float overrideTime;
		public bool loop;

		public AudioClipData()
		{
		}
	}
}
