// stands in for Unity's UnityEngine: the scene's objects, their components and the transform hierarchy
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class GameObject {
		// the scene, in the order objects were made
		internal static List<GameObject> scene = new List<GameObject>();

		public string name;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			scene.Add(this);
		}

		public Transform transform => GetComponent<Transform>();
		public Camera camera => GetComponent<Camera>();
		public Renderer renderer => GetComponent<Renderer>();
		public GUIText guiText => GetComponent<GUIText>();

		/// <summary>
		/// Only sets this object's own flag: its children stay active and no OnEnable or OnDisable
		/// is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			// as unity's serializer leaves them, public arrays start empty
			foreach (FieldInfo field in typeof(T).GetFields())
				if (field.FieldType.IsArray && field.GetValue(component) == null)
					field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		// the object itself first, then its children depth-first in the order they were parented
		public T[] GetComponentsInChildren<T>() where T : Component =>
			components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();

		public static GameObject Find(string name) => scene.FirstOrDefault(o => o.activeSelf && o.name == name);

		/// <summary>
		/// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(o => o.activeSelf && o.tag == tag).ToArray();
	}

	public class Component {
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
		public AudioSource audio => gameObject.GetComponent<AudioSource>();
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parentT;
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;

		// setting the parent keeps the world pose
		public Transform parent {
			get => parentT;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}

		public Quaternion rotation {
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : parentT.rotation.inverse * value;
		}

		public Vector3 localEulerAngles {
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
		public Vector3 InverseTransformPoint(Vector3 p) => rotation.inverse * (p - position);
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		// turn the forward axis towards the target, keeping world up
		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler((float)-Math.Asin(d.y / d.magnitude) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke(string methodName, float time) { EngineLoop.Schedule(this, methodName, time, 0); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.Schedule(this, methodName, time, repeatRate); }

		// messages reach private methods by name, as in unity
		internal void SendMessage(string methodName, params object[] args) {
			// Only this behaviour is called, where Unity's SendMessage reaches every MonoBehaviour
			// on the object; a missing method is silently skipped, while Unity's default logs an
			// error.
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
		}
	}
}
