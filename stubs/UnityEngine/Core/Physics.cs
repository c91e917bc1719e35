/*
 * Stand-in for the engine's 2D physics as the scripts use it: box and circle colliders in world space, a
 * point raycast (Physics2D.Raycast with a zero direction), IsTouching, and OnTriggerEnter2D when a trigger
 * starts to overlap another collider (a circle meets another circle by that one's bounding box).
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal virtual bool GetBox(out Vector2 min, out Vector2 max) { min = max = Vector2.zero; return false; }
		internal bool Live { get { return !destroyed && enabled && gameObject != null && !gameObject.isAsset && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = new Vector2(1f, 1f);

		internal override bool GetBox(out Vector2 min, out Vector2 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 p = transform.position;
			float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
			float hw = Math.Abs(size.x * s.x) / 2f, hh = Math.Abs(size.y * s.y) / 2f;
			min = new Vector2(cx - hw, cy - hh);
			max = new Vector2(cx + hw, cy + hh);
			return true;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override bool GetBox(out Vector2 min, out Vector2 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 p = transform.position;
			float r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			min = new Vector2(p.x - r, p.y - r);
			max = new Vector2(p.x + r, p.y + r);
			return true;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Physics2D
	{
		static readonly HashSet<Tuple<Collider2D, Collider2D>> overlapping = new HashSet<Tuple<Collider2D, Collider2D>>();

		static IEnumerable<Collider2D> Colliders()
		{
			foreach (Component c in Engine.FindComponents(typeof(Collider2D))) yield return (Collider2D)c;
		}

		/// <summary>
		/// Direction and distance are ignored: only colliders that contain the origin point count,
		/// and the one with the smallest z wins (the later one on ties). Unity casts along the
		/// direction up to the distance.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float bestZ = float.PositiveInfinity;
			foreach (Collider2D c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector2 min, max;
				if (!c.GetBox(out min, out max)) continue;
				if (origin.x < min.x || origin.x > max.x || origin.y < min.y || origin.y > max.y) continue;
				if (!Reaches(c, origin, origin)) continue;
				float z = c.transform.position.z;
				if (z <= bestZ)
				{
					bestZ = z;
					hit.collider = c;
					hit.point = origin;
				}
			}
			return hit;
		}

		/// <summary>
		/// This tests the shapes' overlap at the time of the call, whereas Unity answers from the
		/// contacts of the last physics step.
		/// </summary>
		public static bool IsTouching(Collider2D collider1, Collider2D collider2)
		{
			if (collider1 == null || collider2 == null || !collider1.Live || !collider2.Live) return false;
			return Overlap(collider1, collider2);
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2 amin, amax, bmin, bmax;
			if (!a.GetBox(out amin, out amax) || !b.GetBox(out bmin, out bmax)) return false;
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && Reaches(a, bmin, bmax) && Reaches(b, amin, amax);
		}

		/// <summary>A box collider, or a circle that holds some point of the box min..max (a point when min is max).</summary>
		static bool Reaches(Collider2D c, Vector2 min, Vector2 max)
		{
			Vector2 cmin, cmax;
			if (!(c is CircleCollider2D) || !c.GetBox(out cmin, out cmax)) return true;
			float r = (cmax.x - cmin.x) / 2f, x = cmin.x + r, y = cmin.y + r;
			float dx = x - Math.Max(min.x, Math.Min(x, max.x)), dy = y - Math.Max(min.y, Math.Min(y, max.y));
			return dx * dx + dy * dy <= r * r;
		}

		/// <summary>
		/// Only OnTriggerEnter2D is sent, with no OnTriggerStay2D or OnTriggerExit2D. Unlike Unity,
		/// no Rigidbody2D is needed on either collider.
		/// </summary>
		internal static void CheckTriggers()
		{
			List<Collider2D> all = new List<Collider2D>(Colliders());
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			foreach (Collider2D trigger in all)
			{
				if (!trigger.isTrigger) continue;
				foreach (Collider2D other in all)
				{
					if (other == trigger || other.gameObject == trigger.gameObject) continue;
					if (other.isTrigger && other.GetHashCode() < trigger.GetHashCode()) continue;
					if (!Overlap(trigger, other)) continue;
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(trigger, other);
					now.Add(pair);
					if (overlapping.Contains(pair)) continue;
					trigger.gameObject.SendMessage("OnTriggerEnter2D", other, SendMessageOptions.DontRequireReceiver);
					other.gameObject.SendMessage("OnTriggerEnter2D", trigger, SendMessageOptions.DontRequireReceiver);
				}
			}
			overlapping.Clear();
			overlapping.UnionWith(now);
		}

		internal static void ResetForHost() { overlapping.Clear(); }
	}
}
