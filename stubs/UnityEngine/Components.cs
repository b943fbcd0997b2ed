// Stand-in for the Unity engine's built-in components (UnityEngine): plain 2D physics (bodies move
// by velocity and gravity; contacts are reported by the host, no response is computed), renderers,
// sprites, textures, text meshes, particle systems and the animator.
using System;

namespace UnityEngine
{
    public enum CollisionDetectionMode2D { Discrete }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        public CollisionDetectionMode2D collisionDetectionMode;

        /// <summary>Moves the object by its velocity, after gravity, for dt seconds.</summary>
        internal void Simulate(float dt)
        {
            velocity += Physics2D.gravity * gravityScale * dt;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour { }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }

    public class Joint2D : Behaviour { public Rigidbody2D connectedBody; }
    public class HingeJoint2D : Joint2D { }

    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object
    {
        public void SetTexture(string name, Texture value) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        [NonSerialized] Material own;
        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material => own ??= new Material();
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize = 1;
    }

    public class Animator : Behaviour { }

    public class ParticleSystem : Component
    {
        float rate = 10;
        public void Play() { }
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem s) { system = s; }
            public MinMaxCurve rateOverTime
            {
                get => new MinMaxCurve(system.rate);
                set => system.rate = value.constant;
            }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
        }
    }
}
