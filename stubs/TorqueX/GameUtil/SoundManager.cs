// Stand-in for the Torque X engine: sound groups and cues; a cue that plays prints a line.
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace GarageGames.Torque.GameUtil
{
    public class SoundManager
    {
        private static SoundManager _instance;
        private readonly HashSet<string> _groups = new HashSet<string>();
        private readonly List<Cue> _cues = new List<Cue>();

        public static SoundManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SoundManager();
                return _instance;
            }
        }

        public static bool IsCreated
        {
            get { return _instance != null; }
        }

        internal static void Reset()
        {
            _instance = null;
        }

        /// <summary>
        /// This stub only records the group name and ignores the wave bank and sound bank files,
        /// whereas the engine loads both banks through XACT.
        /// </summary>
        public void RegisterSoundGroup(string groupName, string waveBankFile, string soundBankFile)
        {
            _groups.Add(groupName);
        }

        /// <summary>
        /// A cue of a registered group, or null.
        /// </summary>
        public Cue GetCue(string groupName, string cueName)
        {
            if (groupName == null || !_groups.Contains(groupName))
                return null;
            Cue cue = new Cue(groupName + " " + cueName);
            _cues.Add(cue);
            return cue;
        }

        public Cue PlaySound(string groupName, string cueName)
        {
            Cue cue = GetCue(groupName, cueName);
            if (cue != null)
                cue.Play();
            return cue;
        }

        public Cue PlaySound(string groupName, string cueName, float distance)
        {
            Cue cue = GetCue(groupName, cueName);
            if (cue != null)
            {
                cue.SetVariable("Distance", distance);
                cue.Play();
            }
            return cue;
        }

        public void StopAllCues()
        {
            foreach (Cue cue in _cues)
            {
                if (cue.IsPlaying)
                    cue.Stop(AudioStopOptions.Immediate);
            }
        }

        public void CleanAllCues()
        {
            _cues.RemoveAll(cue => !cue.IsPlaying);
        }
    }
}
