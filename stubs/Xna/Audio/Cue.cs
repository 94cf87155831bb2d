// Stand-in for the XNA Framework 3.1: Cue, a sound; playing prints a line instead of making a sound.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public class Cue
    {
        string _name;
        bool _isPlaying;

        /// <summary>
        /// Stand-in constructor: the real cues come from a sound bank, which is not loaded here.
        /// </summary>
        public Cue(string name)
        {
            _name = name;
        }

        public bool IsPlaying
        {
            get { return _isPlaying; }
        }

        /// <summary>
        /// Prints "sound: " and the name, and marks the cue playing until Stop.
        /// </summary>
        public void Play()
        {
            Console.WriteLine("sound: " + _name);
            _isPlaying = true;
        }

        public void Stop(AudioStopOptions options)
        {
            _isPlaying = false;
        }

        /// <summary>
        /// Sets a sound bank variable; with no sound bank it changes nothing heard.
        /// </summary>
        public void SetVariable(string name, float value)
        {
        }
    }
}
