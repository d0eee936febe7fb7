// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	/// <summary>
	/// Equality is not overloaded here, so a destroyed object never equals null, unlike Unity's
	/// Object, which compares equal to null once destroyed.
	/// </summary>
	public class Object {
		string m_name;
		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static void Destroy(Object obj) { Host.s_destroyQueue.Add(obj); }

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? ((Component) obj).gameObject;
			go.transform.root.gameObject.m_kept = true;
		}

		public static Object FindObjectOfType(Type type) {
			foreach(GameObject go in Host.s_objects) {
				if(!go.m_active) continue;
				Component c = go.GetComponent(type);
				if(null != c) return c;
			}
			return null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component) original).gameObject;
			GameObject clone = source.Clone(null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return original is GameObject ? (Object) clone : clone.GetComponent(original.GetType());
		}

		internal Object ShallowCopy() { return (Object) MemberwiseClone(); }
	}

	public class Component : Object {
		internal GameObject m_gameObject;
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public Collider collider { get { return (Collider) GetComponent(typeof(Collider)); } }
		public Animation animation { get { return (Animation) GetComponent(typeof(Animation)); } }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return (T) GetComponent(typeof(T)); }
		public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component {
		bool m_enabled = true;
		internal bool m_awoken;
		public bool enabled {
			get { return m_enabled; }
			set {
				if(m_enabled == value) return;
				m_enabled = value;
				if(m_awoken && m_gameObject.m_active) Host.Send(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class Coroutine {
		internal IEnumerator m_routine;
		internal MonoBehaviour m_owner;
		internal object m_wait;
		internal int m_frame;
		internal float m_until;
		internal bool m_done;
	}

	public class MonoBehaviour : Behaviour {
		internal bool m_started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { m_routine = routine, m_owner = this };
			Host.s_coroutines.Add(c);
			Host.Advance(c);
			return c;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_kept;
		internal bool m_destroyed;
		public string tag = "Untagged";
		public int layer;
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = (Transform) AddComponent(typeof(Transform));
			Host.s_objects.Add(this);
		}

		public Component AddComponent(Type type) {
			Component c = (Component) Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			// As Unity's serializer does, public strings start empty and public arrays start with no elements.
			foreach(FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if(null != f.GetValue(c)) continue;
				if(f.FieldType == typeof(string)) f.SetValue(c, "");
				else if(f.FieldType.IsArray) f.SetValue(c, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
			}
			m_components.Add(c);
			if(!Host.s_building && m_active) Host.Wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T) AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach(Component c in m_components) if(type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T) GetComponent(typeof(T)); }

		public Component GetComponentInChildren(Type type) {
			if(!m_active) return null;
			Component c = GetComponent(type);
			if(null != c) return c;
			foreach(Transform child in transform.m_children) {
				c = child.gameObject.GetComponentInChildren(type);
				if(null != c) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			CollectInChildren(found);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found) where T : Component {
			if(!m_active) return;
			foreach(Component c in m_components) if(c is T) found.Add((T) c);
			foreach(Transform child in transform.m_children) child.gameObject.CollectInChildren(found);
		}

		public bool active {
			get { return m_active; }
			set {
				if(m_active == value || m_destroyed) return;
				m_active = value;
				if(value) {
					foreach(Component c in m_components.ToArray()) {
						if(!m_active) break;
						Host.Wake(c);
					}
				} else {
					foreach(Component c in m_components.ToArray()) {
						Behaviour b = c as Behaviour;
						if(null != b && b.m_awoken && b.enabled) Host.Send(b, "OnDisable", null);
					}
					foreach(Coroutine r in Host.s_coroutines) if(r.m_owner.m_gameObject == this) r.m_done = true;
				}
			}
		}

		public void SetActiveRecursively(bool state) {
			if(m_active != state) Console.WriteLine((state ? "shown: " : "hidden: ") + name);
			SetActiveTree(state);
		}

		void SetActiveTree(bool state) {
			active = state;
			foreach(Transform child in transform.m_children.ToArray()) child.gameObject.SetActiveTree(state);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value) {
			foreach(Component c in m_components.ToArray()) if(c is MonoBehaviour) Host.Send((MonoBehaviour) c, methodName, value);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) {
			foreach(GameObject go in Host.s_objects) if(go.m_active && go.tag == tag) return go;
			return null;
		}

		internal GameObject Clone(Transform parent) {
			GameObject clone = new GameObject(parent == null ? name + "(Clone)" : name);
			clone.tag = tag;
			clone.layer = layer;
			clone.transform.parent = parent;
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localRotation = transform.localRotation;
			foreach(Component c in m_components) {
				if(c is Transform) continue;
				Component copy = (Component) c.ShallowCopy();
				copy.m_gameObject = clone;
				if(copy is MonoBehaviour) { ((MonoBehaviour) copy).m_awoken = false; ((MonoBehaviour) copy).m_started = false; }
				clone.m_components.Add(copy);
				Host.Wake(copy);
			}
			foreach(Transform child in transform.m_children) child.gameObject.Clone(clone.transform);
			return clone;
		}
	}

	public class Transform : Component {
		internal List<Transform> m_children = new List<Transform>();
		Transform m_parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return m_parent; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if(null != m_parent) m_parent.m_children.Remove(this);
				m_parent = value;
				if(null != value) value.m_children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return null == m_parent ? this : m_parent.root; } }

		public Vector3 position {
			// World position and its setter ignore scale, which this Transform lacks; Unity's
			// Transform also applies the parents' scale.
			get { return null == m_parent ? localPosition : m_parent.position + m_parent.rotation * localPosition; }
			set { localPosition = null == m_parent ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position); }
		}

		public Quaternion rotation {
			get { return null == m_parent ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = null == m_parent ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
