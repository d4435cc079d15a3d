// Stand-in for the Unity engine's UI and Video modules and its Cinemachine package, not
// the real ones: plain components with the members that the scripts in src/ call. Nothing is drawn.
namespace UnityEngine.UI {
    public class Image : Behaviour {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Behaviour { }

    public class Slider : Behaviour {
        public float value;
    }

    public class Toggle : Behaviour {
        public bool isOn;
    }
}

namespace UnityEngine.Video {
    /// <summary>No decoder: a playback clock that advances with the frames once playing.</summary>
    public class VideoPlayer : Behaviour {
        public string url;
        public double time;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        void Update() {
            if (isPlaying) time += Time.deltaTime;
        }
    }
}

namespace Cinemachine {
    using UnityEngine;

    public class CinemachineBrain : Behaviour { }

    public class CinemachineFreeLook : Behaviour {
        public struct Orbit {
            public float m_Height, m_Radius;
            public Orbit(float height, float radius) { m_Height = height; m_Radius = radius; }
        }

        /// <summary>Top, middle and bottom rig.</summary>
        public Orbit[] m_Orbits = new Orbit[3];
    }
}
