using UnityEngine;

namespace Audio
{
    public class AudioManager
    {
        public AudioPlayer AudioPlayer { get; }

        public AudioManager()
        {
            // One player for the whole session, kept across scene loads.
            AudioPlayer = Object.Instantiate(Resources.Load<AudioPlayer>("AudioPlayer"));
            Object.DontDestroyOnLoad(AudioPlayer);
        }
    }
}
