// Stand-in for the XNA Framework 3.1: Cue, a sound; playing prints a line instead of making a sound.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Audio
{
    public class Cue
    {
        string _name;
        bool _isPlaying;
        Dictionary<string, float> _variables = new Dictionary<string, float>();

        /// <summary>
        /// Stand-in constructor: the real cues come from a sound bank, which is not loaded here.
        /// </summary>
        public Cue(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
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

        public void SetVariable(string name, float value)
        {
            _variables[name] = value;
        }

        public float GetVariable(string name)
        {
            float value;
            _variables.TryGetValue(name, out value);
            return value;
        }
    }
}
