// Stand-in for the Unity engine: 2D bodies and boxes, with gravity, forces, landing and contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        internal Vector2 force;

        public void AddForce(Vector2 force)
        {
            this.force = new Vector2(this.force.x + force.x, this.force.y + force.y);
        }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        internal float Bottom => transform.position.y - size.y / 2;
        internal float Top => transform.position.y + size.y / 2;

        // Float sums leave a resting box a hair off what it rests on, so touching has some slack.
        internal bool Touches(BoxCollider2D other, float slack)
        {
            Vector3 distance = transform.position - other.transform.position;
            return Math.Abs(distance.x) <= (size.x + other.size.x) / 2 + slack && Math.Abs(distance.y) <= (size.y + other.size.y) / 2 + slack;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    internal static class Physics2D
    {
        private const float gravity = -9.81f;
        private const float forceStep = 0.02f;
        private const float slack = 0.01f;
        private static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>
        /// This runs once per engine frame with that frame's scaled time, not on Unity's fixed
        /// timestep.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            List<BoxCollider2D> boxes = Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.enabled).ToList();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity = new Vector2(body.velocity.x + body.force.x / body.mass * forceStep,
                    body.velocity.y + gravity * body.gravityScale * deltaTime + body.force.y / body.mass * forceStep);
                body.force = new Vector2(0, 0);
                BoxCollider2D box = body.GetComponent<BoxCollider2D>();
                float bottomBefore = box == null ? 0 : box.Bottom;
                body.transform.position += new Vector3(body.velocity.x * deltaTime, body.velocity.y * deltaTime, 0);
                if (box == null || body.velocity.y >= 0)
                {
                    continue;
                }
                // Only boxes without a Rigidbody2D act as ground, and only for a body falling onto
                // them from above. Sideways contact and contact between two bodies never push them
                // apart, unlike Unity's solver.
                foreach (BoxCollider2D ground in boxes.Where(b => b.GetComponent<Rigidbody2D>() == null))
                {
                    bool above = Math.Abs(box.transform.position.x - ground.transform.position.x) < (box.size.x + ground.size.x) / 2;
                    if (above && bottomBefore >= ground.Top - slack && box.Bottom < ground.Top)
                    {
                        body.transform.position += new Vector3(0, ground.Top - box.Bottom, 0);
                        body.velocity = new Vector2(body.velocity.x, 0);
                    }
                }
            }

            HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    (BoxCollider2D a, BoxCollider2D b) pair = (boxes[i], boxes[j]);
                    bool moving = pair.a.GetComponent<Rigidbody2D>() != null || pair.b.GetComponent<Rigidbody2D>() != null;
                    if (moving && pair.a.Touches(pair.b, slack) && touching.Add(pair) && !contacts.Contains(pair))
                    {
                        Enter(pair.a.gameObject, pair.b.gameObject);
                        Enter(pair.b.gameObject, pair.a.gameObject);
                    }
                }
            }
            contacts = touching;
        }

        private static void Enter(GameObject target, GameObject other)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, "OnCollisionEnter2D", new Collision2D { gameObject = other });
            }
        }
    }
}
