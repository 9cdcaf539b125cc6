// Stand-in for Unity's physics and navigation: colliders as boxes, Physics.Raycast to the nearest one,
// trigger entry between a rigidbody's collider and the others, and a NavMeshAgent that walks straight to
// its destination at its speed and its own height, frame by frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual Bounds LocalBounds
		{
			get
			{
				Renderer r = GetComponent<Renderer>();
				return r != null ? new Bounds(r.bounds.center - transform.position, r.bounds.size) : new Bounds(Vector3.zero, transform.lossyScale);
			}
		}
		public virtual Bounds bounds { get { return LocalBounds; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), Vector3.Scale(new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)), size));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2f * scale);
			}
		}
	}

	public class MeshCollider : Collider
	{
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box here is the transform's position and its absolute scale times size, while
		/// Unity's MeshCollider bounds come from the collider's mesh.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, Vector3.Scale(new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)), size));
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		static IEnumerable<Collider> ActiveColliders()
		{
			return Runtime.AllComponents(false).OfType<Collider>().Where(c => c.enabled).ToList();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in ActiveColliders())
			{
				float distance;
				if (!c.bounds.IntersectRay(ray, out distance) || distance > maxDistance) continue;
				if (found && distance >= hitInfo.distance) continue;
				found = true;
				// The normal is always the reverse of the ray's direction in this stub, while
				// Unity gives the normal of the surface that was hit.
				hitInfo = new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance), normal = -ray.direction };
			}
			return found;
		}
		public static bool Raycast(Ray ray) { RaycastHit hit; return Raycast(ray, out hit); }

		// Sends OnTriggerEnter to both sides when a rigidbody's collider starts to overlap another collider.
		internal static void Step()
		{
			List<Collider> colliders = ActiveColliders().ToList();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider a in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
			{
				foreach (Collider b in colliders)
				{
					// Neither collider's isTrigger is checked and only OnTriggerEnter is ever
					// sent, with no OnTriggerStay or OnTriggerExit; Unity sends trigger messages
					// only when one of the two colliders is a trigger and collision messages
					// otherwise.
					if (a == b || b.gameObject == a.gameObject || !Overlap(a.bounds, b.bounds)) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					if (touching.Contains(pair)) continue;
					Runtime.Send(a.gameObject, "OnTriggerEnter", b, true, SendMessageOptions.DontRequireReceiver);
					Runtime.Send(b.gameObject, "OnTriggerEnter", a, true, SendMessageOptions.DontRequireReceiver);
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public sealed class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
		public NavMeshPathStatus status;
	}

	public class NavMeshAgent : Behaviour, IEngineTick
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public bool updateRotation = true;
		public bool isStopped;
		Vector3 target;
		bool hasTarget;

		public bool hasPath { get { return hasTarget; } }
		public bool pathPending { get { return false; } }
		public Vector3 destination { get { return target; } set { SetDestination(value); } }
		public float remainingDistance { get { return hasTarget ? Vector3.Distance(transform.position, target) : 0f; } }
		/// <summary>
		/// The setter ignores its value in this stub, unlike Unity, where setting an agent's
		/// velocity moves it.
		/// </summary>
		public Vector3 velocity { get { return hasTarget && !isStopped ? (target - transform.position).normalized * speed : Vector3.zero; } set { } }
		public NavMeshPath path { get { NavMeshPath p = new NavMeshPath(); p.corners = hasTarget ? new[] { transform.position, target } : new Vector3[0]; return p; } }

		/// <summary>The agent walks on its navmesh: it keeps its own height and moves in x and z. A stopped agent stays stopped until Resume.</summary>
		public bool SetDestination(Vector3 position)
		{
			target = new Vector3(position.x, transform.position.y, position.z);
			hasTarget = true;
			return true;
		}
		public bool CalculatePath(Vector3 position, NavMeshPath result)
		{
			result.corners = new[] { transform.position, position };
			result.status = NavMeshPathStatus.PathComplete;
			return true;
		}
		public void Stop() { isStopped = true; }
		public void Resume() { isStopped = false; }
		public void ResetPath() { hasTarget = false; }
		public bool Warp(Vector3 position) { transform.position = position; return true; }

		void IEngineTick.Tick()
		{
			if (!hasTarget || isStopped) return;
			Vector3 from = transform.position;
			Vector3 next = Vector3.MoveTowards(from, target, speed * Time.deltaTime);
			if (updateRotation && (next - from).sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(new Vector3(next.x - from.x, 0f, next.z - from.z));
			transform.position = next;
			if (Vector3.Distance(next, target) <= Mathf.Max(stoppingDistance, 0.001f)) hasTarget = false;
		}
	}
}
