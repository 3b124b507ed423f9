using System;
using System.Linq;
using UnityEngine;
using Xunit;

// the stand-in keeps its scene in statics
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test runs SmartAICar2 on the stand-in's loop, in a scene built with the example's Track
public class SmartAICar2Tests {

	/// <summary>
	/// Rounding the frame count makes 0.9 s exactly 45 steps, whichever way the float quotient
	/// falls.
	/// </summary>
	static void Run(float seconds) {
		for (int i = 0; i < Math.Round(seconds / EngineLoop.step); i++)
			EngineLoop.Step();
	}

	// a car at the origin heading +z to a waypoint far down a straight
	static SmartAICar2 Straight(float speed = 0) {
		Track.Scene();
		SmartAICar2 car = Track.Car(new Vector3(0, 0.5f, 0), Track.Waypoints(new Vector3(0, 0, 2000)));
		// Move keeps only the part of velocity along the car's forward, which is +z here, so the
		// whole speed counts.
		car.rigidbody.velocity = new Vector3(0, 0, speed);
		return car;
	}

	[Fact]
	public void RacesTheWaypointsInOrderAndCountsLaps() {
		Track.Scene();
		SmartAICar2 car = Track.Car(new Vector3(0, 0.5f, -10), Track.Waypoints(Track.circuit));
		// 1500 steps of 0.02 s are 30 simulated seconds.
		for (int i = 0; i < 1500; i++) {
			int passed = car.totalWaypointPassed;
			EngineLoop.Step();
			if (car.totalWaypointPassed > passed) {
				// The waypoint just left is circuit[passed % 8], so indices wrap on later laps;
				// for example, passed 9 gives circuit[1]. The car's y of 0.5 is dropped to compare
				// on the ground plane.
				Vector3 target = Track.circuit[passed % Track.circuit.Length], p = car.transform.position;
				// it moves on once within 20 units, less what the car moved in that step
				Assert.InRange(Vector3.Distance(new Vector3(p.x, 0, p.z), target), 18, 20);
			}
		}
		Assert.True(car.lap >= 1);
		// Eight waypoints make a lap, so 17 passed means lap 2.
		Assert.Equal(car.totalWaypointPassed / Track.circuit.Length, car.lap);
	}

	[Fact]
	public void ShiftsUpWithEngineRpmAndDrivesTheWheels() {
		SmartAICar2 car = Straight();
		// The zone spans z 100 to 700, so braking shows up once the car is past 25 m/s.
		Track.BrakeZone(new Vector3(0, 1, 400), new Vector3(20, 4, 600));
		bool braked = false;
		for (int i = 0; i < 1500; i++) {
			int gear = car.CurrentGear;
			// These readings come before the step, because the step derives gear, torque, brake
			// and pitch from them.
			float rpm = (car.FrontLeftWheel.rpm + car.FrontRightWheel.rpm) / 2, v = car.rigidbody.velocity.magnitude, power = car.BrakePower;
			EngineLoop.Step();
			// up a gear only when the engine reached its maximum
			Assert.True(car.CurrentGear == gear || car.CurrentGear > gear && rpm * car.GearRatio[gear] >= car.MaxEngineRPM);
			float engineRPM = rpm * car.GearRatio[car.CurrentGear];
			// In gear 0 this is 150 / 20 = 7.5.
			Assert.Equal(car.EngineTorque / car.GearRatio[car.CurrentGear], car.FrontLeftWheel.motorTorque, 3);
			// the rear brakes get BrakePower, as the step eases it, only above 25 m/s
			Assert.Equal(v > 25 ? Mathf.Lerp(power, 0, 0.2f) : 0, car.RearRightWheel.brakeTorque, 3);
			// Pitch runs from 1 at rest up to a cap of 2.
			Assert.Equal(Math.Min(2, Math.Abs(engineRPM / car.MaxEngineRPM) + 1), car.audio.pitch, 3);
			braked |= car.RearRightWheel.brakeTorque > 0;
		}
		Assert.True(car.CurrentGear >= 2);
		Assert.True(braked);
	}

	[Fact]
	public void SteersAwayFromARaycastObstacleAndGoesPast() {
		SmartAICar2 car = Straight();
		// The box spans x 1 to 5, to the right of the car's line at x 0.
		Track.Box("Obstacle", new Vector3(3, 1, 40), new Vector3(4, 2, 4));
		EngineLoop.Step();
		Assert.True(car.FrontLeftWheel.steerAngle < 0);
		// The time limit makes a stuck car fail the test instead of looping forever.
		while (car.transform.position.z < 40 && EngineLoop.time < 20)
			EngineLoop.Step();
		// past it, on the side away from it
		Assert.True(car.transform.position.z >= 40);
		// This puts the car left of the box's near edge.
		Assert.True(car.transform.position.x < 1);
	}

	[Fact]
	public void EyeCameraSteersAwayOnlyFromObstaclesInSight() {
		foreach (float z in new float[] { 40, -30, 100 }) {
			SmartAICar2 car = Straight();
			// Only the case at z 40 may turn the wheels. Boxes at -30, behind the car, and at 100
			// must leave steering at 0.
			Track.EyeObstacle(new Vector3(3, 1, z));
			Run(0.9f);
			Assert.Equal(0, car.FrontLeftWheel.steerAngle);
			Run(0.5f);
			if (z == 40)
				Assert.True(car.FrontLeftWheel.steerAngle < 0);
			else
				Assert.Equal(0, car.FrontLeftWheel.steerAngle);
		}
	}

	[Fact]
	public void BrakesInsideABrakeZoneAndStopsBrakingOnLeaving() {
		SmartAICar2 car = Straight(15);
		// The zone spans z 20 to 40 and sits on Ignore Raycast. Triggers sends OnTriggerStay while
		// the car's position is inside it and OnTriggerExit once it leaves.
		Track.BrakeZone(new Vector3(0, 1, 30), new Vector3(20, 4, 20));
		Run(1.5f);
		Assert.True(car.transform.position.z is > 20 and < 40);
		Assert.Equal(car.brakeZone, car.BrakePower);
		Run(1.5f);
		Assert.True(car.transform.position.z > 40);
		Assert.Equal(0, car.BrakePower);
	}

	[Fact]
	public void ReversesOffAWallAndTurnsUprightEveryThreeSeconds() {
		Track.Scene();
		SmartAICar2 car = Track.Car(new Vector3(0, 0.5f, 0), Track.Waypoints(new Vector3(60, 0, 200)));
		// a wall that the rays don't see
		Track.Box("Wall", new Vector3(0, 1, 5), new Vector3(40, 4, 2)).layer = LayerMask.NameToLayer("Ignore Raycast");
		Run(2.9f);
		float stuck = car.transform.position.z;
		Assert.Equal(0, car.rigidbody.velocity.magnitude);
		// The waypoint lies to the right, at x 60.
		Assert.True(car.FrontLeftWheel.steerAngle > 0);
		Run(0.2f);
		// After 3 s the car drives backwards on half torque with the steering reversed.
		Assert.Equal(-car.EngineTorque / 2 / car.GearRatio[car.CurrentGear], car.FrontLeftWheel.motorTorque, 3);
		Assert.True(car.FrontLeftWheel.steerAngle < 0);
		Run(2);
		Assert.True(car.transform.position.z < stuck - 1);

		Track.Scene();
		car = Track.Car(new Vector3(0, 0.5f, 0), Track.Waypoints(new Vector3(0, 0, 200)));
		// This rolls the car upside down about its forward axis.
		car.transform.rotation = Quaternion.Euler(0, 0, 180);
		Run(2.9f);
		Assert.Equal(180, car.transform.localEulerAngles.z, 2);
		Run(0.2f);
		Assert.Equal(0, car.transform.localEulerAngles.z, 2);
	}

	[Fact]
	public void PlacesWheelModelsOnTheGroundOrHangingFromTheSuspension() {
		foreach (bool ground in new[] { true, false }) {
			SmartAICar2 car = Straight();
			if (!ground)
				GameObject.Find("Ground").SetActive(false);
			EngineLoop.Step();
			var wheels = new[] { (car.FrontLeftWheel, car.FrontLeftWheelT), (car.FrontRightWheel, car.FrontRightWheelT),
				(car.RearLeftWheel, car.RearLeftWheelT), (car.RearRightWheel, car.RearRightWheelT) };
			foreach ((WheelCollider wheel, Transform model) in wheels) {
				// under its collider, a radius above the ground's surface at y 0, or hanging below the collider's centre
				Assert.Equal(0, Vector3.Distance(new Vector3(wheel.transform.position.x, 0, wheel.transform.position.z), new Vector3(model.position.x, 0, model.position.z)), 3);
				// Without ground, the model hangs at 0.5 - 0.2 = 0.3, the collider's centre less
				// the suspension.
				Assert.Equal(ground ? wheel.radius : 0.5f - wheel.suspensionDistance, model.position.y, 3);
			}
		}
	}

	[Fact]
	public void DebugGuiShowsReadingsAndSwitchesMode() {
		SmartAICar2 car = Straight(30);
		GameObject obstacle = Track.EyeObstacle(new Vector3(3, 1, 60));
		// the label shows the reading of the frame before
		Run(1.02f);
		float v = car.rigidbody.velocity.magnitude;
		EngineLoop.Step();
		string[] boxes = EngineLoop.drawn.Where(d => d.kind == "Box").Select(d => d.text).ToArray();
		// 2.237 converts m/s to mph.
		Assert.Contains(Mathf.Round(v * 2.237f).ToString(), boxes);
		Assert.Contains(Mathf.Round(car.RearLeftWheel.brakeTorque).ToString(), boxes);
		Assert.Contains("Ignoring Waypoint", boxes);
		GameObject label = obstacle.GetComponentsInChildren<GUIText>().Single().gameObject;
		Assert.True(label.activeSelf);
		Assert.True(float.Parse(label.guiText.text) < 0);

		// Step clears click after OnGUI, so each click acts only in the next frame.
		EngineLoop.click = new Vector3(Screen.width / 2 + 100, Screen.height / 1.2f + 10, 0);
		EngineLoop.Step();
		Assert.True(car.agressive);
		EngineLoop.click = new Vector3(Screen.width / 3 + 10, Screen.height / 1.2f + 10, 0);
		EngineLoop.Step();
		Assert.False(car.agressive);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OnlyAgressiveModeKeepsTorqueWhileBrakingFast(bool agressive) {
		SmartAICar2 car = Straight(30);
		car.agressive = agressive;
		Track.Box("Obstacle", new Vector3(3, 1, 45), new Vector3(4, 2, 4));
		// until the rays make it brake
		while (car.BrakePower == 0)
			EngineLoop.Step();
		// When not agressive, braking at speed cuts the motor torque to 0.
		Assert.Equal(agressive ? car.EngineTorque / car.GearRatio[car.CurrentGear] : 0, car.FrontLeftWheel.motorTorque, 3);
	}
}
