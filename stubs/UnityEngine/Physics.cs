// stands in for Unity's UnityEngine: raycasts against box colliders, the immediate GUI and debug drawing
using System;

namespace UnityEngine {

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
	}

	public static class Physics {
		// the nearest box on the mask's layers that the ray meets from outside; by default all but layer 2, "Ignore Raycast"
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~(1 << 2)) {
			hitInfo = new RaycastHit { distance = float.MaxValue };
			direction = direction * (1 / direction.magnitude);
			foreach (BoxCollider box in EngineLoop.Active<BoxCollider>()) {
				if ((layerMask & 1 << box.gameObject.layer) == 0 || box.Contains(origin))
					continue;
				// slabs of the box in its own frame
				Vector3 p = box.transform.InverseTransformPoint(origin) - box.center, d = box.transform.rotation.inverse * direction;
				float near = 0, far = maxDistance;
				if (Slab(p.x, d.x, box.size.x / 2, ref near, ref far) && Slab(p.y, d.y, box.size.y / 2, ref near, ref far)
					&& Slab(p.z, d.z, box.size.z / 2, ref near, ref far) && near < hitInfo.distance)
					hitInfo = new RaycastHit { point = origin + direction * near, distance = near };
			}
			return hitInfo.distance <= maxDistance;
		}

		static bool Slab(float p, float d, float half, ref float near, ref float far) {
			if (d == 0)
				return Math.Abs(p) <= half;
			float t1 = (-half - p) / d, t2 = (half - p) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}

	// each call records what is drawn in the frame, so that a host can print it
	public static class GUI {
		public static Color color = Color.white;

		public static bool Button(Rect position, string text) {
			Draw("Button", position, text);
			return EngineLoop.click is Vector3 click && position.Contains(click);
		}

		public static void Box(Rect position, string text) { Draw("Box", position, text); }

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
			Draw("HorizontalSlider", position, value.ToString());
			return value;
		}

		static void Draw(string kind, Rect position, string text) { EngineLoop.drawn.Add(new EngineLoop.Drawn(kind, position, text, color)); }
	}

	// no scene view to draw in
	public static class Debug {
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
