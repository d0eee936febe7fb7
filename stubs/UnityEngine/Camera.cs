// Stand-in for the Unity engine's Camera, Collider, BoxCollider, CharacterController and Physics.Raycast.
using System;

namespace UnityEngine {
	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main {
			get {
				foreach(GameObject go in Host.s_objects) {
					Camera c = go.m_active && go.tag == "MainCamera" ? (Camera) go.GetComponent(typeof(Camera)) : null;
					if(null != c && c.enabled) return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		float Aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

		// Half the view's height at the given distance in front of the camera.
		float HalfHeight(float distance) {
			return orthographic ? orthographicSize : distance * (float) Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			float h = HalfHeight(v.z);
			Vector3 local = new Vector3((v.x - 0.5f) * 2 * h * Aspect, (v.y - 0.5f) * 2 * h, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return ViewportToWorldPoint(new Vector3((p.x - rect.x * Screen.width) / (rect.width * Screen.width),
			                                        (p.y - rect.y * Screen.height) / (rect.height * Screen.height), p.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float h = HalfHeight(local.z);
			float vx = local.x / (2 * h * Aspect) + 0.5f, vy = local.y / (2 * h) + 0.5f;
			return new Vector3((rect.x + vx * rect.width) * Screen.width, (rect.y + vy * rect.height) * Screen.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 p) {
			if(orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		protected virtual Vector3 Center { get { return Vector3.zero; } }
		protected virtual Vector3 Extents { get { return Vector3.zero; } }

		// World bounds of the rotated box.
		public Bounds bounds {
			get {
				Quaternion r = transform.rotation;
				Vector3 e = Extents, ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
				Vector3 world = new Vector3(Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
				                            Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z,
				                            Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z);
				return new Bounds(transform.position + r * Center, world * 2);
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		protected override Vector3 Center { get { return center; } }
		protected override Vector3 Extents { get { return size * 0.5f; } }
	}

	public class CharacterController : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		protected override Vector3 Center { get { return center; } }
		protected override Vector3 Extents { get { return new Vector3(radius, height / 2, radius); } }
		public void Move(Vector3 motion) { transform.position = transform.position + motion; }
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			float nearest = distance;
			bool hit = false;
			foreach(GameObject go in Host.s_objects) {
				if(!go.m_active || 0 == (layerMask & (1 << go.layer))) continue;
				foreach(Component c in go.m_components) {
					Collider col = c as Collider;
					float d;
					if(null == col || !col.enabled || !col.bounds.IntersectRay(ray, out d) || d > nearest) continue;
					nearest = d;
					hit = true;
					hitInfo.collider = col;
				}
			}
			return hit;
		}
	}
}
