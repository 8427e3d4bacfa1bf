using System;

namespace MVC.Managers
{
    /// <summary>
    /// One clip to play: its id, channel, volume (-1 only loads it) and loop flag.
    /// </summary>
    [Serializable]
    public class SoundTrackInfo
    {
        public string ID;
        public AudioClipChannel Channel;
        public float Volume = 1f;
        public bool Loop;
    }
}
