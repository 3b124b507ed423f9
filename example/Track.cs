using UnityEngine;

// the host's part: builds a small circuit in code, as a unity scene would hold it
public static class Track {

	// the circuit's waypoints, in order
	public static readonly Vector3[] circuit = {
		new Vector3(0, 0, 80), new Vector3(30, 0, 120), new Vector3(120, 0, 120), new Vector3(150, 0, 80),
		new Vector3(150, 0, -20), new Vector3(120, 0, -60), new Vector3(30, 0, -60), new Vector3(0, 0, -20)
	};

	// a box collider on its own object
	public static GameObject Box(string name, Vector3 position, Vector3 size) {
		GameObject box = new GameObject(name);
		box.transform.position = position;
		box.AddComponent<BoxCollider>().size = size;
		return box;
	}

	// an empty scene with the project's layers and a flat ground whose surface is at y 0
	public static void Scene() {
		EngineLoop.Reset();
		EngineLoop.layers[8] = "EyeCamLayer";
		Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(2000, 1, 2000));
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(75, 30, -150);
	}

	// a trigger that the car's rays don't see
	public static GameObject BrakeZone(Vector3 position, Vector3 size) {
		GameObject zone = Box("BrakeZone", position, size);
		zone.tag = "BrakeZone";
		zone.layer = LayerMask.NameToLayer("Ignore Raycast");
		zone.GetComponent<BoxCollider>().isTrigger = true;
		return zone;
	}

	public static GameObject Waypoints(params Vector3[] points) {
		GameObject group = new GameObject("Waypoints");
		foreach (Vector3 point in points) {
			Transform waypoint = new GameObject("Waypoint").transform;
			waypoint.position = point;
			waypoint.parent = group.transform;
		}
		return group;
	}

	// an obstacle that only the eye camera sees: a cube's mesh on "EyeCamLayer"
	public static GameObject EyeObstacle(Vector3 position) {
		GameObject obstacle = Box("EyeObstacle", position, new Vector3(2, 2, 2));
		obstacle.tag = "DuplicatedObstacle";
		obstacle.layer = LayerMask.NameToLayer("EyeCamLayer");
		obstacle.AddComponent<Renderer>();
		Mesh cube = new Mesh { vertices = new Vector3[8] };
		for (int i = 0; i < 8; i++)
			cube.vertices[i] = new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1);
		obstacle.AddComponent<MeshFilter>().sharedMesh = cube;
		return obstacle;
	}

	// a car heading along +z, wheels on the ground
	public static SmartAICar2 Car(Vector3 position, GameObject waypointGroup) {
		GameObject car = new GameObject("Car");
		car.transform.position = position;
		car.AddComponent<Rigidbody>().mass = 20;
		car.AddComponent<AudioSource>();
		SmartAICar2 ai = car.AddComponent<SmartAICar2>();
		ai.FrontLeftWheel = Wheel(car, -0.8f, 1.3f, out ai.FrontLeftWheelT);
		ai.FrontRightWheel = Wheel(car, 0.8f, 1.3f, out ai.FrontRightWheelT);
		ai.RearLeftWheel = Wheel(car, -0.8f, -1.3f, out ai.RearLeftWheelT);
		ai.RearRightWheel = Wheel(car, 0.8f, -1.3f, out ai.RearRightWheelT);
		ai.GearRatio = new float[] { 20, 12, 8, 6 };
		ai.EngineTorque = 150;
		ai.BrakePower = 0;
		ai.raycastLayers = 1 << 0;
		ai.waypointGroup = waypointGroup;
		ai.GUIenabled = true;
		return ai;
	}

	static WheelCollider Wheel(GameObject car, float x, float z, out Transform model) {
		GameObject wheel = new GameObject("WheelCollider");
		wheel.transform.parent = car.transform;
		wheel.transform.position = car.transform.TransformPoint(new Vector3(x, 0, z));
		model = new GameObject("Wheel").transform;
		model.parent = car.transform;
		WheelCollider collider = wheel.AddComponent<WheelCollider>();
		collider.radius = 0.4f;
		collider.suspensionDistance = 0.2f;
		return collider;
	}

	// the whole circuit: a brake zone before the bend at the end of the long straight, one solid obstacle and one for the eye camera
	public static SmartAICar2 Circuit() {
		Scene();
		BrakeZone(new Vector3(150, 1, 15), new Vector3(40, 4, 20));
		Box("Obstacle", new Vector3(75, 1, 123), new Vector3(4, 2, 4));
		EyeObstacle(new Vector3(75, 1, -60));
		return Car(new Vector3(0, 0.5f, -10), Waypoints(circuit));
	}
}
