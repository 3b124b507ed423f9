using System;
using System.Linq;
using UnityEngine;

// the start: runs SmartAICar2 round the circuit for a number of simulated seconds and prints one line a second
public static class Program {

	public static void Main(string[] args) {
		float seconds = args.Length > 0 ? float.Parse(args[0]) : 60;
		SmartAICar2 car = Track.Circuit();
		for (int frame = 1; frame <= seconds / EngineLoop.step; frame++) {
			EngineLoop.Step();
			if (frame % 50 != 0)
				continue;
			string boxes = string.Join(" | ", EngineLoop.drawn.Where(d => d.kind == "Box").Select(d => d.text));
			Console.WriteLine($"t {EngineLoop.time:F0}s pos {car.transform.position} {car.rigidbody.velocity.magnitude * 2.237f:F0} mph gear {car.CurrentGear} lap {car.lap} waypoints {car.totalWaypointPassed}"
				+ $" steer {car.FrontLeftWheel.steerAngle:F1} torque {car.FrontLeftWheel.motorTorque:F1} brake {car.RearLeftWheel.brakeTorque:F1} BrakePower {car.BrakePower:F1} pitch {car.audio.pitch:F2} [{boxes}]");
		}
	}
}
