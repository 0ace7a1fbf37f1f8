// Stand-in for the Unity engine's built-in components and assets: plain data holders for 2D
// physics bodies and colliders, renderers, audio, animation and particles. Nothing is simulated,
// drawn or heard; sprites, clips and materials are blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D { }

    public class CircleCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collision2D(GameObject other, Vector2 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint2D { point = point } };
        }

        public GameObject gameObject { get; }

        public ContactPoint2D[] contacts { get; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class LineRenderer : Renderer
    {
        public Material material;
        public float startWidth;
        public float endWidth;
        public int positionCount;
        readonly List<Vector3> positions = new List<Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index) positions.Add(Vector3.zero);
            positions[index] = position;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, unlike Unity, which returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f, 1f);

        public Material(Shader shader) { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>Every clip played with PlayOneShot, oldest first.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        /// <summary>
        /// isPlaying stays true here until Stop, while in Unity it turns false when a non-looping
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string state;

        public void Play(string stateName) { state = stateName; }
    }

    public class Animation : Behaviour { }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Canvas : Behaviour { }
}
