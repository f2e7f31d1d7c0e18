// Stand-in for the Unity engine (not the engine itself): box colliders, rigid bodies, animation, sound
// and the other components that the scripts use.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A box of size, scaled by the transform's scale. Trigger pairs get OnTriggerEnter and
    /// OnTriggerExit.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public float mass = 1f, drag;
        public Vector3 velocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        Vector3 angularVelocity;

        // A force acts over one physics step of the engine's default 0.02 s.
        public void AddForce(Vector3 force) => velocity += force / mass * 0.02f;
        public void AddTorque(float x, float y, float z) => angularVelocity += new Vector3(x, y, z) / mass * 0.02f;

        internal void Step(float dt)
        {
            if (constraints != RigidbodyConstraints.None) return;
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
            velocity = velocity / (1 + drag * dt);
            transform.position += velocity * dt;
            transform.rotation = Quaternion.Euler(angularVelocity * dt * 57.29578f) * transform.rotation;
        }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    /// <summary>Plays clips by name; each clip played gets an AnimationState.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public string playing;

        public void CrossFade(string animation)
        {
            if (!states.Exists(s => s.name == animation)) states.Add(new AnimationState { name = animation });
            playing = animation;
        }

        public IEnumerator GetEnumerator() => states.GetEnumerator();
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Sound " + gameObject.name);
        }
    }

    public class GUITexture : Behaviour
    {
        public Color color;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Sprite : Object
    {
    }
}
