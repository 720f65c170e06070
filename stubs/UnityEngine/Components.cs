// A stand-in for the Unity engine, not the engine: physics, camera, sprites and animation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    /// <summary>
    /// A box of the given size around the transform's position.
    /// </summary>
    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Vector2 centre, Vector2 extent)
        {
            return Math.Abs(transform.position.x - centre.x) * 2 < size.x + extent.x
                && Math.Abs(transform.position.y - centre.y) * 2 < size.y + extent.y;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>
    /// An orthographic camera on a 1920x1080 screen.
    /// </summary>
    public class Camera : MonoBehaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize * 2 / 1080;
            var at = transform.position;
            return new Vector3(at.x + (position.x - 960) * unit, at.y + (position.y - 540) * unit, at.z + position.z);
        }
    }

    /// <summary>
    /// A blank placeholder for the art, with a name.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
    }
}
