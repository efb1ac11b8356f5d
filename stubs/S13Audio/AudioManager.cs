// Stand-in for the S13Audio sound system: plays nothing; it keeps what was asked of it, so a test can see it.
using System.Collections.Generic;
using UnityEngine;

namespace S13Audio
{
    public class SoundBank
    {
        public readonly List<string> Loaded = new List<string>();

        public void OnAudioLoad(string name, AssetBundle data)
        {
            Loaded.Add(name);
        }
    }

    public class AudioManager
    {
        private static AudioManager instance;

        public static AudioManager Instance
        {
            get { return instance ?? (instance = new AudioManager()); }
        }

        public readonly SoundBank masterSoundBank = new SoundBank();
        public readonly List<string> Played = new List<string>();

        public void PlayAudio(string name)
        {
            Played.Add(name);
        }

        public void PlayAudioDelayed(string name, float delay)
        {
            Played.Add(name);
        }

        public void InvokeEvent(string name)
        {
            Played.Add(name);
        }

        public void InvokeEvent(string name, float delay)
        {
            Played.Add(name);
        }
    }
}
