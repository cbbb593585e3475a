// Stands in for the engine's parts: camera, 2D physics, particles, animator, sprites and audio.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => FindObjectOfType<Camera>();

        // One screen pixel is one world unit from the camera's x and y; the ray looks along +z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 at = transform.position;
            return new Ray(new Vector3(at.x + position.x, at.y + position.y, at.z), new Vector3(0, 0, 1));
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        // With a zero direction: the first active collider that holds the point, on a layer in the mask.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Collider2D hit = Host.objects.Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                .SelectMany(go => go.components.OfType<Collider2D>()).FirstOrDefault(c => c.enabled && c.OverlapPoint(origin));
            return new RaycastHit2D { collider = hit };
        }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
                layers[layerName] = layer = 7 + layers.Count;
            return layer;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract bool OverlapPoint(Vector2 point);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 at = transform.position;
            return new Vector3(point.x - at.x, point.y - at.y, 0).magnitude <= radius;
        }
    }

    // Plays from its creation for its duration.
    public class ParticleSystem : Component
    {
        public float duration = 5;
        float playedAt = Time.time;

        public bool enableEmission { get; set; } = true;

        public bool IsAlive(bool withChildren) =>
            Time.time - playedAt < duration || withChildren && transform.children.Any(c => c.GetComponent<ParticleSystem>()?.IsAlive(true) == true);

        public void Play(bool withChildren)
        {
            playedAt = Time.time;
            if (withChildren)
            {
                foreach (Transform child in transform.children)
                    child.GetComponent<ParticleSystem>()?.Play(true);
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        internal IEnumerable<string> BoolsOn => bools.Where(b => b.Value).Select(b => b.Key);
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;

        public void Stop() => isPlaying = false;
    }
}
