// Stand-in for the Unity engine: plain physics, a top-down camera, rendering data, UI, events and navigation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	// An axis-aligned box centred on its object.
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics
	{
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		static BoxCollider[] Live() => GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).ToArray();

		// The nearest box on the ray.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (BoxCollider c in Live())
			{
				float near = 0, far = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float low = c.transform.position[i] - c.size[i] / 2, high = low + c.size[i];
					float a = (low - ray.origin[i]) / ray.direction[i], b = (high - ray.origin[i]) / ray.direction[i];
					// Written as comparisons so that 0 / 0, a ray along a face, leaves the bounds as they are.
					if (Math.Min(a, b) > near) near = Math.Min(a, b);
					if (Math.Max(a, b) < far) far = Math.Max(a, b);
				}
				if (near > far || near >= nearest) continue;
				nearest = near;
				hitInfo.point = ray.origin + ray.direction * near;
			}
			return nearest < float.MaxValue;
		}

		// Sends OnTriggerEnter to a trigger's scripts when a collider whose object has a Rigidbody starts to overlap it.
		internal static void Triggers()
		{
			BoxCollider[] live = Live();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			foreach (BoxCollider trigger in live.Where(c => c.isTrigger))
			{
				foreach (BoxCollider other in live.Where(c => c != trigger && c.GetComponent<Rigidbody>() != null && Overlap(trigger, c)))
				{
					if (now.Add((trigger, other)) && !touching.Contains((trigger, other)))
						trigger.gameObject.components.ToList().ForEach(c => Object.Send(c, "OnTriggerEnter", other));
				}
			}
			touching = now;
		}

		static bool Overlap(BoxCollider a, BoxCollider b) => Enumerable.Range(0, 3).All(i => Math.Abs(a.transform.position[i] - b.transform.position[i]) < (a.size[i] + b.size[i]) / 2);
	}

	// A plain orthographic camera looking straight down, the screen's up along world z.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth = 800, pixelHeight = 600;
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
		float unit => 2 * orthographicSize / pixelHeight;

		public Ray ScreenPointToRay(Vector3 pos)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (pos.x - pixelWidth / 2f) * unit, c.y, c.z + (pos.y - pixelHeight / 2f) * unit), new Vector3(0, -1, 0));
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / (unit * pixelWidth) + 0.5f, (position.z - c.z) / (unit * pixelHeight) + 0.5f, c.y - position.y);
		}
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture;

		public Material(Material source = null) => mainTexture = source?.mainTexture;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;

		// Nothing is lit here, so there is nothing to compute.
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}

	public class Animator : Behaviour { }

	public static class Gizmos
	{
		// Stand-in: the centres of the spheres drawn in the last gizmo pass.
		public static readonly List<Vector3> spheres = new List<Vector3>();

		public static void DrawSphere(Vector3 center, float radius) => spheres.Add(center);

		// Stand-in for the editor's gizmo pass over the active objects.
		public static void Pass()
		{
			spheres.Clear();
			GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList().ForEach(c => Object.Send(c, "OnDrawGizmos"));
		}
	}

	// On a canvas, which fills the screen: the offset of its centre from its parent's centre, and its size.
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100, 100);

		// Stand-in: where the centre lies on the screen, in pixels.
		public Vector2 screenCentre => parent is RectTransform p
			? new Vector2(p.screenCentre.x + anchoredPosition.x, p.screenCentre.y + anchoredPosition.y)
			: new Vector2(sizeDelta.x / 2, sizeDelta.y / 2);

		internal bool Holds(Vector3 point) => parent is RectTransform
			&& Math.Abs(point.x - screenCentre.x) <= sizeDelta.x / 2 && Math.Abs(point.y - screenCentre.y) <= sizeDelta.y / 2;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

	public class EventSystem : Behaviour
	{
		public bool IsPointerOverGameObject() => Under(Input.mousePosition).Any();

		static IEnumerable<GameObject> Under(Vector3 point) => GameObject.scene.Where(g => g.activeInHierarchy && g.transform is RectTransform r && r.Holds(point));

		// Stand-in: a drag from one screen point to another, delivered to the drag handler under the first.
		public static void Drag(Vector3 from, Vector3 to)
		{
			Input.mousePosition = from;
			GameObject target = Under(from).LastOrDefault(g => g.GetComponent<IDragHandler>() != null);
			if (target == null) return;
			var data = new PointerEventData();
			target.GetComponent<IBeginDragHandler>()?.OnBeginDrag(data);
			Input.mousePosition = to;
			target.GetComponent<IDragHandler>().OnDrag(data);
			target.GetComponent<IEndDragHandler>()?.OnEndDrag(data);
		}
	}
}

namespace UnityEngine.AI
{
	// Walks straight towards its destination, keeping its height: there is no navmesh here.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3? goal;

		public Vector3 destination
		{
			get => goal ?? transform.position;
			set => goal = value;
		}

		void Update()
		{
			if (goal == null) return;
			Vector3 p = transform.position;
			transform.position = p + Vector3.ClampMagnitude(new Vector3(goal.Value.x, p.y, goal.Value.z) - p, speed * Time.deltaTime);
		}
	}
}
