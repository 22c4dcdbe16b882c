// Stand-in for the Unity engine: plain 2D physics with circle colliders, stepped by the frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		// Over the layer names that the host sets.
		public static int NameToLayer(string layerName) { return Array.IndexOf(Engine.layerNames, layerName); }
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		internal Vector2 _force;

		// A force acts in the next physics step.
		public void AddForce(Vector2 force) { _force += force; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
	}

	public sealed class Collision2D
	{
		public ContactPoint2D[] contacts;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		private static readonly bool[,] _ignoredLayers = new bool[32, 32];
		private static readonly HashSet<(CircleCollider2D, CircleCollider2D)> _contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			_ignoredLayers[layer1, layer2] = _ignoredLayers[layer2, layer1] = ignore;
		}

		// Used with a zero direction and distance: the colliders in the mask that overlap the circle.
		public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
		{
			int count = 0;
			foreach(CircleCollider2D collider in LiveColliders())
			{
				// Hits are stored in collider order, not sorted by distance as Unity's results
				// are.
				if(count < results.Length && (layerMask & 1 << collider.gameObject.layer) != 0
					&& ((Vector2)collider.transform.position - origin).magnitude < radius + collider.radius)
				{
					results[count++] = new RaycastHit2D { collider = collider };
				}
			}
			return count;
		}

		private static bool IsLive(Behaviour component)
		{
			return component.enabled && !component._destroyed && component.gameObject.activeInHierarchy;
		}

		private static List<CircleCollider2D> LiveColliders()
		{
			return Engine.All<CircleCollider2D>().FindAll(IsLive);
		}

		// A collider belongs to the nearest rigidbody on its object or above it.
		private static Rigidbody2D Body(Component collider)
		{
			for(Transform t = collider.transform; !ReferenceEquals(t, null); t = t._parent)
			{
				Rigidbody2D body = t.GetComponent<Rigidbody2D>();
				if(body != null)
				{
					return body;
				}
			}
			return null;
		}

		internal static void Step(float deltaTime)
		{
			foreach(Rigidbody2D body in Engine.All<Rigidbody2D>())
			{
				if(!body._destroyed && body.gameObject.activeInHierarchy)
				{
					// Only added forces change velocity: there is no gravity here, while a Unity
					// Rigidbody2D falls under Physics2D.gravity by default, with a gravityScale of
					// 1.
					body.velocity += body._force / body.mass * deltaTime;
					body._force = Vector2.zero;
					body.transform.position += (Vector3)(body.velocity * deltaTime);
				}
			}

			_contacts.RemoveWhere(pair => !IsLive(pair.Item1) || !IsLive(pair.Item2));
			List<CircleCollider2D> colliders = LiveColliders();
			Rigidbody2D[] bodies = colliders.ConvertAll(Body).ToArray();
			for(int i = 0; i < colliders.Count; i++)
			{
				for(int j = i + 1; j < colliders.Count; j++)
				{
					CircleCollider2D a = colliders[i], b = colliders[j];
					if((bodies[i] == null && bodies[j] == null) || ReferenceEquals(bodies[i], bodies[j])
						|| _ignoredLayers[a.gameObject.layer, b.gameObject.layer] || !IsLive(a) || !IsLive(b))
					{
						continue;
					}
					Meet(a, b, bodies[i], bodies[j]);
				}
			}
		}

		// Triggers report the start of an overlap; solid colliders report it with a contact point and
		// a normal, and a moving body is pushed out of the other.
		private static void Meet(CircleCollider2D a, CircleCollider2D b, Rigidbody2D bodyA, Rigidbody2D bodyB)
		{
			Vector2 offset = (Vector2)a.transform.position - (Vector2)b.transform.position;
			float distance = offset.magnitude, reach = a.radius + b.radius;
			bool trigger = a.isTrigger || b.isTrigger;
			if(distance >= reach)
			{
				// Solid colliders pushed apart stay in contact while they touch.
				if(trigger || distance > reach + 0.01f)
				{
					_contacts.Remove((a, b));
				}
				return;
			}
			// Only the start of a contact is reported; Unity also sends OnTriggerExit2D,
			// OnCollisionExit2D and the Stay messages, which nothing here sends.
			bool entered = _contacts.Add((a, b));
			if(trigger)
			{
				if(entered)
				{
					Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
					if(IsLive(a) && IsLive(b))
					{
						Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
					}
				}
				return;
			}
			Vector2 normal = distance > 0 ? offset / distance : Vector2.up;
			// Overlap is undone by moving positions only and velocities are left as they are,
			// unlike Unity's solver, which also changes them.
			float push = (reach - distance) * (bodyA != null && bodyB != null ? 0.5f : 1f);
			if(bodyA != null)
			{
				bodyA.transform.position += (Vector3)(normal * push);
			}
			if(bodyB != null)
			{
				bodyB.transform.position -= (Vector3)(normal * push);
			}
			if(entered)
			{
				Vector2 point = (Vector2)b.transform.position + normal * b.radius;
				Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", Contact(point, normal));
				if(IsLive(a) && IsLive(b))
				{
					Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", Contact(point, -normal));
				}
			}
		}

		private static Collision2D Contact(Vector2 point, Vector2 normal)
		{
			return new Collision2D { contacts = new[] { new ContactPoint2D { point = point, normal = normal } } };
		}
	}
}
