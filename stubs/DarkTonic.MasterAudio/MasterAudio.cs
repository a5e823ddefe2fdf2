// Stand-in for Master Audio (DarkTonic.MasterAudio): nothing is heard; each sound played is printed and recorded.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class PlaySoundResult
    {
        public bool SoundPlayed { get; set; }
        public bool SoundScheduled { get; set; }
    }

    public class MasterAudio : MonoBehaviour
    {
        static List<string> played = new List<string>();

        static MasterAudio()
        {
            Engine.OnReset += () => played = new List<string>();
        }

        /// <summary>The names of the sounds played so far, oldest first (for tests).</summary>
        public static IReadOnlyList<string> PlayedSounds => played;
        /// <summary>The last sound played, or null.</summary>
        public static string LastPlayedSound => played.Count == 0 ? null : played[played.Count - 1];

        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
        {
            played.Add(sType);
            Debug.Log("[sound] " + sType);
            return new PlaySoundResult { SoundPlayed = true };
        }
    }
}
