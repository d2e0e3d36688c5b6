// Stand-in for the Unity engine, not Unity: the parts that the game's scripts set and read (sound, sprites, camera,
// 2D physics, the ground line), with no sound device and no renderer. Physics2D is a plain stand-in, not Unity's:
// a car (an object with WheelJoint2D) rolls along x at the rim speed of its first wheel whose motor is on, turns
// as the host says, and its wheels touch the ground as the host says.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The aspect is fixed here, while Unity takes it from the screen.
        /// </summary>
        const float Aspect = 16f / 9;
        public float orthographicSize = 5;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * Aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * Aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct JointMotor2D
    {
        public float motorSpeed, maxMotorTorque;
    }

    public class WheelJoint2D : Behaviour
    {
        public bool useMotor;
        public JointMotor2D motor;
        public Rigidbody2D connectedBody;
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount => positions.Length;

        public void SetVertexCount(int count)
        {
            Array.Resize(ref positions, count);
        }

        public void SetPositions(Vector3[] points)
        {
            Array.Copy(points, positions, Math.Min(points.Length, positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public static class Physics2D
    {
        const float TurnPerFrame = 5;
        static readonly HashSet<GameObject> lifted = new HashSet<GameObject>(), left = new HashSet<GameObject>();
        static readonly Dictionary<GameObject, float> turns = new Dictionary<GameObject, float>();

        // What the terrain does to a wheel: it touches the ground or leaves it.
        public static void Touch(GameObject wheel, bool touching)
        {
            if (touching)
            {
                lifted.Remove(wheel);
            }
            else
            {
                lifted.Add(wheel);
            }
        }

        // What the terrain does to a body: it turns by degrees over the next frames, counter-clockwise when positive.
        public static void Turn(GameObject body, float degrees)
        {
            turns[body] = turns.GetValueOrDefault(body) + degrees;
        }

        internal static void Step(float deltaTime)
        {
            if (deltaTime <= 0)
            {
                return;
            }
            var ground = GameObject.FindGameObjectWithTag("ground")?.GetComponent<Collider2D>();
            foreach (var body in Host.objects.Where(o => o.activeSelf && o.GetComponent<WheelJoint2D>() != null).ToArray())
            {
                var joints = body.GetComponents<WheelJoint2D>();
                var from = body.transform.position;
                var driven = joints.FirstOrDefault(j => j.useMotor);
                if (driven != null)
                {
                    // For example, a motorSpeed of -1800 degrees a second on a wheel of radius 0.5
                    // gives 1800 × π / 180 × 0.5 ≈ 15.7 units a second forward, about 0.26 in a
                    // 1/60 frame. Positive speeds move the car back.
                    var rim = -driven.motor.motorSpeed * MathF.PI / 180 * driven.connectedBody.GetComponent<CircleCollider2D>().radius;
                    body.transform.position += new Vector3(rim * deltaTime, 0);
                }
                if (turns.TryGetValue(body, out var pending))
                {
                    var turn = Math.Clamp(pending, -TurnPerFrame, TurnPerFrame);
                    turns[body] = pending - turn;
                    body.transform.eulerAngles += new Vector3(0, 0, turn);
                }

                var hit = new Collision2D { collider = ground };
                foreach (var wheel in joints.Select(j => j.connectedBody.gameObject))
                {
                    if (ground && !lifted.Contains(wheel))
                    {
                        left.Remove(wheel);
                        // Only Stay, sent every frame, and a single Exit on leaving are sent;
                        // unlike Unity, no OnCollisionEnter2D arrives.
                        wheel.SendMessage("OnCollisionStay2D", hit);
                    }
                    else if (ground && left.Add(wheel))
                    {
                        wheel.SendMessage("OnCollisionExit2D", hit);
                    }
                }

                var to = body.transform.position;
                var collider = body.GetComponent<Collider2D>();
                foreach (var trigger in Host.objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.isTrigger).ToArray())
                {
                    var at = trigger.transform.position;
                    // A trigger fires when its x lies between the body's old and new x and its y
                    // is within 1 of the new y, with radius ignored. It fires again on every step
                    // that passes it.
                    if (Math.Min(from.x, to.x) <= at.x && at.x <= Math.Max(from.x, to.x) && from != to && Math.Abs(at.y - to.y) <= 1)
                    {
                        trigger.gameObject.SendMessage("OnTriggerEnter2D", collider);
                    }
                }
            }
        }
    }
}
