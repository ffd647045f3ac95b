// Stand-in for the engine's 2D physics, renderers, animator and camera, written from the game's
// calls; it is not the engine's code. Physics moves each body by its velocity and raises the
// trigger messages; there are no forces.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>
        /// A blank placeholder sprite with a name.
        /// </summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        private Material _material;

        public Material material
        {
            get { return _material ??= new Material(); }
        }

        public virtual Bounds bounds
        {
            // A box of zero size at the object's position in this stub, whereas Unity gives the
            // world-space bounds of what the renderer draws.
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        internal override void AfterClone()
        {
            var color = material.color;
            _material = new Material { color = color };
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        /// <summary>
        /// The sprite's size in world units.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            // Built from the size field and the position alone, so scale, rotation and the sprite
            // are ignored here, unlike Unity, where a sprite renderer's bounds follow its sprite
            // and transform.
            get { return new Bounds(transform.position, size); }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal Bounds BoxAt(Vector3 position)
        {
            // Ignores the transform's scale and rotation, which Unity applies to a box collider's
            // shape.
            return new Bounds(position + (Vector3)offset, size);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>
    /// Moves each body by velocity x deltaTime, axis by axis, cancelling a move that would newly
    /// overlap a solid collider, and raises trigger enter, stay and exit on the body's scripts.
    /// </summary>
    public static class Physics2D
    {
        private static readonly HashSet<(int, int)> Ignored = new HashSet<(int, int)>();
        private static readonly Dictionary<Rigidbody2D, HashSet<BoxCollider2D>> Touching = new Dictionary<Rigidbody2D, HashSet<BoxCollider2D>>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                Ignored.Add((layer1, layer2));
                Ignored.Add((layer2, layer1));
            }
            else
            {
                Ignored.Remove((layer1, layer2));
                Ignored.Remove((layer2, layer1));
            }
        }

        internal static void Reset()
        {
            Ignored.Clear();
            Touching.Clear();
        }

        private static bool Meets(BoxCollider2D a, BoxCollider2D b)
        {
            return a != b && a.gameObject != b.gameObject && !Ignored.Contains((a.gameObject.layer, b.gameObject.layer));
        }

        internal static void Step(float dt)
        {
            var components = Engine.SceneComponents();
            var colliders = components.OfType<BoxCollider2D>().Where(c => c.enabled).ToList();
            foreach (var body in components.OfType<Rigidbody2D>().ToList())
            {
                var box = body.GetComponent<BoxCollider2D>();
                if (box == null || body._destroyed)
                {
                    continue;
                }
                var solids = colliders.Where(c => !c.isTrigger && Meets(box, c)).ToList();
                var start = body.transform.position;
                var moved = start;
                moved.x += body.velocity.x * dt;
                // A blocked axis keeps its start value, so the body stops short of the solid
                // instead of being moved into contact as Unity's solver would, and its velocity is
                // left unchanged.
                if (Blocked(box, solids, start, moved))
                {
                    moved.x = start.x;
                }
                var next = moved;
                next.y += body.velocity.y * dt;
                if (Blocked(box, solids, moved, next))
                {
                    next.y = moved.y;
                }
                body.transform.position = next;
                Triggers(body, box);
            }
            foreach (var gone in Touching.Keys.Where(b => b == null).ToList())
            {
                Touching.Remove(gone);
            }
        }

        private static bool Blocked(BoxCollider2D box, List<BoxCollider2D> solids, Vector3 from, Vector3 to)
        {
            return solids.Any(s => s.enabled && !box.BoxAt(from).Intersects(s.BoxAt(s.transform.position)) && box.BoxAt(to).Intersects(s.BoxAt(s.transform.position)));
        }

        private static void Triggers(Rigidbody2D body, BoxCollider2D box)
        {
            if (!Touching.TryGetValue(body, out var before))
            {
                before = new HashSet<BoxCollider2D>();
            }
            var here = box.BoxAt(body.transform.position);
            var now = new HashSet<BoxCollider2D>(Engine.SceneComponents().OfType<BoxCollider2D>()
                .Where(c => c.enabled && c.isTrigger && Meets(box, c) && here.Intersects(c.BoxAt(c.transform.position))));
            Touching[body] = now;
            // Only the moving body's scripts get the trigger messages; Unity also sends them to
            // the trigger collider's object.
            var scripts = body.GetComponents<MonoBehaviour>();
            foreach (var collider in before.Where(c => !now.Contains(c)))
            {
                Send(scripts, "OnTriggerExit2D", collider);
            }
            foreach (var collider in now)
            {
                Send(scripts, before.Contains(collider) ? "OnTriggerStay2D" : "OnTriggerEnter2D", collider);
            }
        }

        private static void Send(MonoBehaviour[] scripts, string message, Collider2D collider)
        {
            foreach (var script in scripts.Where(s => s.isActiveAndEnabled))
            {
                Engine.Send(script, message, collider);
            }
        }
    }

    /// <summary>
    /// Keeps its bool and float parameters. The host gives it the animation event that the
    /// animator controller would hold: a function called on the object's scripts a moment after
    /// a bool turns true.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();
        private string _eventParameter;
        private string _eventFunction;
        private float _eventDelay;
        private float _eventTime = -1;

        public void AddEvent(string parameter, float delay, string function)
        {
            _eventParameter = parameter;
            _eventDelay = delay;
            _eventFunction = function;
        }

        public bool GetBool(string name)
        {
            return _values.TryGetValue(name, out var value) && value != 0;
        }

        public void SetBool(string name, bool value)
        {
            if (value && !GetBool(name) && name == _eventParameter)
            {
                _eventTime = Time.time + _eventDelay;
            }
            _values[name] = value ? 1 : 0;
        }

        public void SetFloat(string name, float value)
        {
            _values[name] = value;
        }

        internal override void Tick()
        {
            if (_eventTime >= 0 && Time.time >= _eventTime)
            {
                _eventTime = -1;
                if (GetBool(_eventParameter))
                {
                    foreach (var script in GetComponents<MonoBehaviour>())
                    {
                        Engine.Send(script, _eventFunction);
                    }
                }
            }
        }
    }

    public class Canvas : Behaviour
    {
    }

    /// <summary>
    /// An orthographic camera.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// A fixed pixel size in this stub; Unity's pixelWidth and pixelHeight follow the screen
        /// and the camera's viewport.
        /// </summary>
        public int pixelWidth = 640;
        public int pixelHeight = 720;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var halfHeight = orthographicSize;
            var halfWidth = orthographicSize * pixelWidth / pixelHeight;
            var local = position - transform.position;
            return new Vector3((local.x / halfWidth * 0.5f + 0.5f) * pixelWidth, (local.y / halfHeight * 0.5f + 0.5f) * pixelHeight, local.z);
        }
    }
}
