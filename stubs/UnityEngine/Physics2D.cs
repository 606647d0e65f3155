// Stand-in for Unity's 2D physics: plain boxes that move by their velocity and report overlaps
// as contact messages; no forces and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezeAll = 7
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		public RigidbodyConstraints2D constraints;
	}

	public class Collider2D : Behaviour
	{
		static int created;
		internal int order = ++created;
		public bool isTrigger;

		internal override Component CopyFor(GameObject g)
		{
			Collider2D c = (Collider2D)base.CopyFor(g);
			c.order = ++created;
			return c;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;

		// Whether the point lies in this box grown by margin: with another box's size as the
		// margin and its centre as the point, whether the two boxes overlap.
		internal bool Holds(Vector2 point, Vector2 margin)
		{
			Vector2 centre = Centre();
			return Math.Abs(point.x - centre.x) * 2 < size.x + margin.x && Math.Abs(point.y - centre.y) * 2 < size.y + margin.y;
		}

		// The box is centred on the sum of the anchored positions of the object and its parents.
		internal Vector2 Centre()
		{
			Vector2 centre = Vector2.zero;
			for (Transform t = transform; t != null; t = t.parent)
			{
				centre += ((RectTransform)t).anchoredPosition;
			}
			return centre;
		}
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return new RaycastHit2D { collider = Colliders().Where(c => c.Holds(origin, Vector2.zero)).OrderBy(c => c.order).LastOrDefault() };
		}

		static List<BoxCollider2D> Colliders()
		{
			return Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled).ToList();
		}

		internal static void Step()
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.constraints != RigidbodyConstraints2D.FreezeAll))
			{
				((RectTransform)body.transform).anchoredPosition += body.velocity * (100 * Time.deltaTime);
			}
			List<BoxCollider2D> colliders = Colliders().OrderBy(c => c.order).ToList();
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			foreach (BoxCollider2D a in colliders)
			{
				foreach (BoxCollider2D b in colliders.Where(b => b.order > a.order && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)))
				{
					if (!b.Holds(a.Centre(), a.size))
					{
						continue;
					}
					now.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					if (!touching.Contains((a, b)))
					{
						Tell(a, b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
					}
					if (trigger)
					{
						Tell(a, b, "OnTriggerStay2D");
					}
				}
			}
			foreach (var (a, b) in touching.Where(p => !now.Contains(p) && colliders.Contains(p.Item1) && colliders.Contains(p.Item2)))
			{
				if (a.isTrigger || b.isTrigger)
				{
					Tell(a, b, "OnTriggerExit2D");
				}
			}
			touching = now;
		}

		// Sends a contact message to every behaviour of both objects, each given the other side.
		static void Tell(BoxCollider2D a, BoxCollider2D b, string message)
		{
			bool collision = message == "OnCollisionEnter2D";
			foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				Host.Send(m, message, collision ? new Collision2D { gameObject = b.gameObject } : (object)b);
			}
			foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				Host.Send(m, message, collision ? new Collision2D { gameObject = a.gameObject } : (object)a);
			}
		}
	}
}
