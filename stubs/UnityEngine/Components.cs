// stands in for Unity's UnityEngine: the components the script and its host put on objects
using System;
using System.Linq;

namespace UnityEngine {

	public class Camera : Component {
		public float fieldOfView = 60, farClipPlane = 1000, depth;
		public int cullingMask = -1;

		// the camera on the object tagged "MainCamera"
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.camera;

		// perspective projection: 0..1 across the view, z the distance in front
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 local = transform.InverseTransformPoint(p);
			float h = local.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3(0.5f + local.x / (h * Screen.width / Screen.height) / 2, 0.5f + local.y / h / 2, local.z);
		}
	}

	public struct LayerMask {
		int value;

		public static int NameToLayer(string layerName) => Array.IndexOf(EngineLoop.layers, layerName);

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public class Rigidbody : Component {
		public Vector3 velocity, centerOfMass;
		public float mass = 1, drag;
	}

	public class AudioSource : Component {
		public float pitch = 1;
	}

	// the stand-in renders nothing: an active object counts as seen
	public class Renderer : Component {
		public bool isVisible => gameObject.activeSelf;
	}

	public class Mesh {
		public Vector3[] vertices;
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}

	public class GUIText : Component {
		public string text;
	}

	public class Collider : Component {
	}

	// a box in its object's local frame
	public class BoxCollider : Collider {
		public Vector3 center, size = new Vector3(1, 1, 1);
		public bool isTrigger;

		internal bool Contains(Vector3 p) {
			Vector3 local = transform.InverseTransformPoint(p) - center;
			return Math.Abs(local.x) <= size.x / 2 && Math.Abs(local.y) <= size.y / 2 && Math.Abs(local.z) <= size.z / 2;
		}
	}

	public class WheelCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f, suspensionDistance = 0.1f, rpm, motorTorque, brakeTorque, steerAngle;

		// grounded when a ray down from the centre meets a collider within the suspension and the radius
		public bool GetGroundHit(out WheelHit hit) {
			hit = new WheelHit();
			return Physics.Raycast(transform.TransformPoint(center), -transform.up, out RaycastHit _, suspensionDistance + radius);
		}
	}

	public struct WheelHit {
	}
}
