// part of the stand-in for Unity, but its own class, not Unity API: the engine's part for a host, a fixed step with plain physics
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class EngineLoop {
		public const float step = 0.02f;

		public record Drawn(string kind, Rect position, string text, Color color);

		// the project's layer names: unity's built-in ones, and the host names its own
		public static string[] layers = new string[32];
		// a click the host puts on the screen for the next frame's GUI
		public static Vector3? click;
		// what the last frame's GUI drew
		public static List<Drawn> drawn = new List<Drawn>();
		public static float time;

		static int frames;
		static List<(MonoBehaviour behaviour, string method, float due, float rate)> invokes = new();
		static HashSet<(Rigidbody, BoxCollider)> inside = new();

		static EngineLoop() {
			"Default,TransparentFX,Ignore Raycast,,Water,UI".Split(',').CopyTo(layers, 0);
		}

		// empties the scene
		public static void Reset() {
			GameObject.scene.Clear();
			invokes.Clear();
			inside.Clear();
			drawn.Clear();
			click = null;
			frames = 0;
			time = 0;
		}

		internal static void Schedule(MonoBehaviour behaviour, string method, float delay, float rate) {
			invokes.Add((behaviour, method, time + delay, rate));
		}

		// the components of active objects, as they stand now
		internal static IEnumerable<T> Active<T>() where T : Component =>
			GameObject.scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();

		// one fixed step: FixedUpdate, physics, trigger messages, due invokes, then the GUI
		public static void Step() {
			foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.started)) {
				behaviour.started = true;
				behaviour.SendMessage("Start");
			}
			foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
				behaviour.SendMessage("FixedUpdate");
			foreach (Rigidbody body in Active<Rigidbody>())
				Move(body);
			Triggers();
			time = ++frames * step;
			foreach (var invoke in invokes.Where(i => i.due <= time + step / 2).ToArray()) {
				invokes.Remove(invoke);
				if (invoke.rate > 0)
					invokes.Add((invoke.behaviour, invoke.method, invoke.due + invoke.rate, invoke.rate));
				invoke.behaviour.SendMessage(invoke.method);
			}
			drawn.Clear();
			foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
				behaviour.SendMessage("OnGUI");
			click = null;
		}

		// flat ground, no tyre model: grounded wheels drive and brake along forward, the front wheels turn it as a bicycle
		static void Move(Rigidbody body) {
			Transform t = body.transform;
			float v = Vector3.Dot(body.velocity, t.forward), force = 0, brake = 0, steer = 0, front = 0, rear = 0;
			int fronts = 0, rears = 0;
			WheelCollider[] wheels = body.gameObject.GetComponentsInChildren<WheelCollider>();
			foreach (WheelCollider wheel in wheels) {
				float z = t.InverseTransformPoint(wheel.transform.TransformPoint(wheel.center)).z;
				if (z > 0) {
					front += z;
					steer += wheel.steerAngle;
					fronts++;
				} else {
					rear += z;
					rears++;
				}
				if (wheel.GetGroundHit(out WheelHit _)) {
					force += wheel.motorTorque / wheel.radius;
					brake += wheel.brakeTorque / wheel.radius;
				}
			}
			v += force / body.mass * step;
			// brakes hold it back, never push it the other way
			float hold = Math.Min(Math.Abs(v), brake / body.mass * step);
			v -= Math.Sign(v) * hold;
			v *= Math.Max(0, 1 - body.drag * step);
			if (fronts > 0 && rears > 0) {
				float wheelbase = front / fronts - rear / rears, angle = Math.Clamp(steer / fronts, -45, 45) * Mathf.Deg2Rad;
				t.rotation = Quaternion.AngleAxis(v * (float)Math.Tan(angle) / wheelbase * step * Mathf.Rad2Deg, t.up) * t.rotation;
			}
			Vector3 next = t.position + t.forward * (v * step);
			// a body stops at a solid collider
			if (Active<BoxCollider>().Any(box => !box.isTrigger && box.Contains(next)))
				v = 0;
			else
				t.position = next;
			body.velocity = t.forward * v;
			foreach (WheelCollider wheel in wheels)
				wheel.rpm = v / (2 * (float)Math.PI * wheel.radius) * 60;
		}

		// stay each step inside a trigger box, exit once on leaving
		static void Triggers() {
			foreach (Rigidbody body in Active<Rigidbody>())
				foreach (BoxCollider box in Active<BoxCollider>().Where(b => b.isTrigger))
					if (box.Contains(body.transform.position)) {
						inside.Add((body, box));
						Send(body, "OnTriggerStay", box);
					} else if (inside.Remove((body, box))) {
						Send(body, "OnTriggerExit", box);
					}
		}

		static void Send(Component to, string message, Collider other) {
			foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>())
				behaviour.SendMessage(message, other);
		}
	}
}
