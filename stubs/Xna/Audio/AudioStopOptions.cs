// Stand-in for the XNA Framework 3.1: AudioStopOptions, how a cue stops.
namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions
    {
        AsAuthored = 0,
        Immediate = 1,
    }
}
