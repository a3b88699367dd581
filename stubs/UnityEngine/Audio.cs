// Stand-in for the Unity engine: an audio mixer is its exposed float parameters; nothing plays.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        // Each exposed parameter starts at 0 dB.
        public AudioMixer(params string[] exposedParameters)
        {
            foreach (string parameter in exposedParameters)
                parameters[parameter] = 0;
        }

        public bool SetFloat(string name, float value)
        {
            if (!parameters.ContainsKey(name))
                return false;
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
