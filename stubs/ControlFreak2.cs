// Stand-in for Control Freak 2 (ControlFreak2): the on-screen sticks are the host's, which sets
// each axis that the game's scripts read.
using System.Collections.Generic;

namespace ControlFreak2
{
    public static class CF2Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) => name != null && axes.TryGetValue(name, out var v) ? v : 0f;
        /// <summary>Host API: the stick's value for the coming frames.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;
    }
}
