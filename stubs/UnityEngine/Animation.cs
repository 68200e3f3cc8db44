// Stand-in for the Unity engine's Animator and ParticleSystem (UnityEngine): they keep what they were told.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // The state last asked for by Play.
        public string currentState { get; private set; }

        public void Play(string stateName)
        {
            currentState = stateName;
        }
    }

    public class ParticleSystem : Component
    {
        // Seconds simulated so far.
        public float time;

        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (var ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
                ps.time = restart ? t : ps.time + t;
        }
    }
}
