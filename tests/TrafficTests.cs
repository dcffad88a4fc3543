/*
 * Checks two kinds of traffic. Kinematic AccordAIScript and TruckAIScript vehicles run in the ride
 * scene with the player held still. There they blink, steer, pay for close passes and switch off
 * once left 15 behind, and setPosition turns them back on. Physics AccordAI_Script and
 * TruckAI_Script vehicles are built from bare objects with WheelColliders, plus a "HayabusaBike"
 * object, the name World gives GameControl.PlayerBike. Between steps the tests move each vehicle
 * by hand through its lane change and read its wheel torque, brake and steer values.
 */
using UnityEngine;
using Xunit;

public class TrafficTests : World {

	static Transform Player { get { return Find("Nissan R34").transform; } }

	// The ride with the player held still.
	static void Ride () {
		Engine.Load(2);
		Engine.Step();
		// With keyboardInput off the player stays where a test puts it, so each pass is set up by
		// moving the player directly.
		touchscreen.keyboardInput = false;
	}

	static void SetPosition (GameObject vehicle, CarDirection direction) {
		// Dispatches to whichever kinematic script the vehicle carries, since cars and trucks each
		// have their own.
		if (vehicle.GetComponent<AccordAIScript>() is AccordAIScript car)
			car.setPosition(direction);
		else
			vehicle.GetComponent<TruckAIScript>().setPosition(direction);
	}

	[Fact]
	public void KinematicTrafficDrivesBlinksAndChangesLanes () {
		Ride();
		Transform car = Find("Accord2").transform, truck = Find("Truck1").transform;
		// At 39 frames Accord2 blinks right and Truck2 blinks left before either moves sideways;
		// at 59 the car is at z 180, Truck1 at 288 and Truck2 still exactly at 420.
		Frames(39);
		Assert.True(car.Find("RightIndicator").renderer.enabled);
		Assert.False(car.Find("LeftIndicator").renderer.enabled);
		Assert.True(Find("Truck2").transform.Find("LeftIndicator").renderer.enabled);
		Frames(20);
		Assert.Equal(180, car.position.z, 0.01f);
		Assert.Equal(288, truck.position.z, 0.01f);
		Assert.Equal(420, Find("Truck2").transform.position.z);
		Frames(10);
		Assert.False(car.Find("RightIndicator").renderer.enabled);
		// At 69 frames the blinker is off and the car is still at x 246; by 129 it has turned up
		// to 5 degrees right and moved right, while Truck1 has turned up to 5 degrees left (yaw
		// 355 to 359.9) and moved left of 254.
		Assert.Equal(246, car.position.x);
		Frames(60);
		Assert.InRange(car.eulerAngles.y, 0.1f, 5);
		Assert.True(car.position.x > 246);
		Assert.InRange(truck.eulerAngles.y, 355, 359.9f);
		Assert.True(truck.position.x < 254);
		Assert.True(car.animation["TyresRotation"].enabled);

		// Switched off and reused ahead, it drives straight until it has covered the distance again.
		Player.position = car.position + new Vector3(-20, 0, 16);
		// With the player 16 ahead, past the 15 that switch-off needs, one step switches the car
		// off before it is reused.
		Engine.Step();
		car.position = new Vector3(246, 0, Player.position.z + 100);
		car.GetComponent<AccordAIScript>().setPosition(CarDirection.Right);
		Frames(60);
		Assert.Equal(246, car.position.x, 0.01f);
		NoErrors();
	}

	[Theory]
	[InlineData("Accord1", 4, 30)]
	[InlineData("Accord1", 7, 20)]
	[InlineData("Accord1", 10, 10)]
	[InlineData("Accord1", 2, 0)]
	[InlineData("Accord1", 13, 0)]
	[InlineData("Truck1", -4, 30)]
	public void AClosePassPaysByTheSideGapOncePerActivation (string name, float gap, int pay) {
		Ride();
		Transform vehicle = Find(name).transform;
		// step is the vehicle's travel in one frame, 0.5 for a car and 58/60 for a truck, so the
		// player placed step + 0.1 ahead leaves the vehicle 0.1 behind after one frame.
		float step = name == "Truck1" ? 58 / 60f : 0.5f;
		Player.position = vehicle.position + new Vector3(gap, 0, step + 0.1f);
		Lines.Clear();
		Engine.Step();
		// Pay falls with the sideways gap: 4 pays 30, 7 pays 20 and 10 pays 10, while 2 and 13 pay
		// nothing; the truck pays 30 at 4 on the other side. A paying pass also lifts Speed from
		// 100 to 105 and logs the coin sound twice.
		Assert.Equal(pay, GameControl.coins);
		Assert.Equal(pay > 0 ? 105 : 100, GameControl.Speed);
		Assert.Equal(pay > 0 ? 2 : 0, Lines.FindAll(l => l == "sound coin").Count);
		Engine.Step();
		// A second frame beside the same vehicle pays nothing more.
		Assert.Equal(pay, GameControl.coins);
	}

	[Theory]
	[InlineData("Accord1")]
	[InlineData("Truck1")]
	public void TrafficSwitchesOffFifteenBehindAndSetPositionReusesIt (string name) {
		Ride();
		GameObject vehicle = Find(name);
		float step = name == "Truck1" ? 58 / 60f : 0.5f;
		Player.position = vehicle.transform.position + new Vector3(4, 0, step + 0.1f);
		Engine.Step();
		// 15.1 plus one frame's travel leaves the vehicle 15.1 behind, just past 15, so it
		// switches off and its rotation returns to identity.
		Player.position = vehicle.transform.position + new Vector3(-20, 0, 15.1f + step);
		Engine.Step();
		Assert.False(vehicle.activeSelf);
		Assert.Equal(Quaternion.identity, vehicle.transform.rotation);

		SetPosition(vehicle, CarDirection.Normal);
		Assert.True(vehicle.activeSelf);
		Player.position = vehicle.transform.position + new Vector3(4, 0, step + 0.1f);
		Engine.Step();
		// Two passes of 30 make 60, so reuse through setPosition lets the same vehicle pay again.
		Assert.Equal(60, GameControl.coins);
	}

	static WheelCollider Wheel (GameObject vehicle, string name) {
		var wheel = new GameObject(name);
		wheel.transform.parent = vehicle.transform;
		return wheel.AddComponent<WheelCollider>();
	}

	// A physics car with the player's bike far behind it, as GameControl.PlayerBike names it.
	static AccordAI_Script Car (float x) {
		// The bike sits at the origin, 40 behind the car at z 40, so the car starts well clear of
		// the switch-off distance.
		new GameObject("HayabusaBike");
		var car = new GameObject("Accord");
		car.transform.position = new Vector3(x, 0, 40);
		car.AddComponent<Rigidbody>();
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4.5f);
		var ai = car.AddComponent<AccordAI_Script>();
		ai.FrontLeftWheel = Wheel(car, "FrontLeft");
		ai.FrontRightWheel = Wheel(car, "FrontRight");
		return ai;
	}

	static GameObject Box (string name, Vector3 position) {
		var box = new GameObject(name);
		box.transform.position = position;
		box.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		return box;
	}

	[Fact]
	public void APhysicsCarDrivesUnderTheLimitBrakesOverItAndSwitchesOffBehind () {
		AccordAI_Script ai = Car(246);
		Rigidbody body = ai.rigidbody;
		Engine.Step();
		// At rest the car drives with 50 motor torque; at 85 along z it cuts the motor and brakes
		// with 10. setSpeed(true) gives 30 brake and 20 motor, and setSpeed(false) restores 0 and
		// 50.
		Assert.Equal(-1.5f, body.centerOfMass.y);
		Assert.Equal(50, ai.FrontLeftWheel.motorTorque);
		body.velocity = new Vector3(0, 0, 85);
		Engine.Step();
		Assert.Equal(0, ai.FrontRightWheel.motorTorque);
		Assert.Equal(10, ai.FrontRightWheel.brakeTorque);
		body.velocity = new Vector3(0, 0, 0);
		Engine.Step();
		ai.setSpeed(true);
		Assert.Equal(30, ai.FrontLeftWheel.brakeTorque);
		Assert.Equal(20, ai.FrontLeftWheel.motorTorque);
		ai.setSpeed(false);
		Assert.Equal(0, ai.FrontLeftWheel.brakeTorque);
		Assert.Equal(50, ai.FrontLeftWheel.motorTorque);

		// The bike at z 55.5 is 15.5 ahead of the car at 40, past 15, so one step switches the car
		// off.
		Find("HayabusaBike").transform.position = new Vector3(246, 0, 55.5f);
		Engine.Step();
		Assert.False(ai.gameObject.activeSelf);
		ai.setPosition(CarDirection.Normal);
		Assert.True(ai.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void APhysicsCarSteersThroughItsLaneChangeAndStopsWhenStraight () {
		AccordAI_Script right = Car(246);
		Engine.Step();
		right.setPosition(CarDirection.Right);
		Transform t = right.transform;
		t.position = new Vector3(246, 0, 91);
		Engine.Step();
		// From z 40 the car begins its right change by z 91 with steer 0.5; at x 256 and yaw 10 it
		// steers back by -0.95, and at x 259.1 with yaw 1 it stops steering and its rotation is
		// set straight.
		Assert.Equal(0.5f, right.FrontLeftWheel.steerAngle, 0.001f);
		t.position = new Vector3(256, 0, 91);
		t.rotation = Quaternion.Euler(0, 10, 0);
		Engine.Step();
		Assert.Equal(-0.95f, right.FrontLeftWheel.steerAngle, 0.001f);
		t.position = new Vector3(259.1f, 0, 91);
		t.rotation = Quaternion.Euler(0, 1, 0);
		Engine.Step();
		Assert.Equal(0, right.FrontRightWheel.steerAngle);
		Assert.Equal(0, t.rotation.y);

		// Reused, it changes lanes again once it has covered the distance, and a slight overshoot
		// past straight ends the turn.
		t.position = new Vector3(246, 0, 200);
		right.setPosition(CarDirection.Right);
		Engine.Step();
		// Just placed at z 200 it has covered nothing, so the wheels stay straight; at 250, 50 on,
		// it turns again, as it did 51 on from 40.
		Assert.Equal(0, right.FrontLeftWheel.steerAngle);
		t.position = new Vector3(246, 0, 250);
		Engine.Step();
		Assert.Equal(0.5f, right.FrontLeftWheel.steerAngle, 0.001f);
		t.position = new Vector3(259.1f, 0, 250);
		t.rotation = Quaternion.Euler(0, -1, 0);
		Engine.Step();
		// Yaw -1 is already past straight, and the turn ends there as well.
		Assert.Equal(0, right.FrontLeftWheel.steerAngle);

		right.gameObject.SetActive(false);
		AccordAI_Script left = Car(250);
		Engine.Step();
		left.setPosition(CarDirection.Left);
		left.transform.position = new Vector3(250, 0, 91);
		Engine.Step();
		// A left change mirrors it: from x 250 it steers -0.5, and at x 243 with yaw 0.5 it stops.
		Assert.Equal(-0.5f, left.FrontLeftWheel.steerAngle, 0.001f);
		left.transform.position = new Vector3(243, 0, 91);
		left.transform.rotation = Quaternion.Euler(0, 0.5f, 0);
		Engine.Step();
		Assert.Equal(0, left.FrontLeftWheel.steerAngle);
	}

	[Fact]
	public void APhysicsCarBrakesForColliderOneAheadAndHoldsOnBodyContact () {
		AccordAI_Script ai = Car(246);
		Engine.Step();
		GameObject wall = Box("Wall", new Vector3(246, 2, 57));
		Engine.Step();
		// A plain box 17 ahead and 2 up draws no braking; only under the name Collider1 does the
		// same box make the car brake with 50.
		Assert.Equal(0, ai.FrontLeftWheel.brakeTorque);
		wall.name = "Collider1";
		Engine.Step();
		Assert.Equal(50, ai.FrontLeftWheel.brakeTorque);

		Box("BodyCollider", new Vector3(246, 0, 40));
		Engine.Step();
		// A box named BodyCollider on the car freezes Y position and X rotation, and setPosition
		// clears the constraints.
		Assert.Equal(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX, ai.rigidbody.constraints);
		ai.setPosition(CarDirection.Normal);
		Assert.Equal(RigidbodyConstraints.None, ai.rigidbody.constraints);
	}

	// A physics truck and its trailer, handed over by setPosition as the spawner does.
	static TruckAI_Script Truck (float x, CarDirection direction, out GameObject trailer) {
		new GameObject("HayabusaBike");
		trailer = new GameObject("Trailer");
		foreach (string part in new[] { "truck_front", "truck_back" }) {
			var o = new GameObject(part);
			o.transform.parent = trailer.transform;
			o.AddComponent<Rigidbody>();
		}
		var truck = new GameObject("Truck");
		truck.transform.position = new Vector3(x, 0, 40);
		truck.AddComponent<Rigidbody>();
		var ai = truck.AddComponent<TruckAI_Script>();
		ai.FrontLeftWheel = Wheel(truck, "FrontLeft");
		ai.FrontRightWheel = Wheel(truck, "FrontRight");
		ai.BackLeftWheel = Wheel(truck, "BackLeft");
		ai.BackRightWheel = Wheel(truck, "BackRight");
		// setPosition receives the trailer's Transform here rather than finding it itself.
		ai.setPosition(direction, trailer.transform);
		return ai;
	}

	[Fact]
	public void APhysicsTruckDrivesCoastsResetsItsTrailerAndSwitchesOffBehind () {
		GameObject trailer;
		TruckAI_Script ai = Truck(246, CarDirection.Normal, out trailer);
		Engine.Step();
		Assert.Equal(-1.5f, ai.rigidbody.centerOfMass.y);
		Assert.Equal(50, ai.BackRightWheel.motorTorque);
		ai.rigidbody.velocity = new Vector3(0, 0, 85);
		Engine.Step();
		// Over the limit the truck cuts its motor but, unlike the car, does not brake.
		Assert.Equal(0, ai.BackRightWheel.motorTorque);
		Assert.Equal(0, ai.FrontLeftWheel.brakeTorque);

		Transform front = trailer.transform.Find("truck_front"), back = trailer.transform.Find("truck_back");
		front.localPosition = new Vector3(5, 5, 5);
		// Even with null passed, the parts of the trailer handed over earlier are moved back to
		// fixed local positions.
		ai.setPosition(CarDirection.Static, null);
		Assert.Equal(new Vector3(-2.399994f, -0.6020203f, 23.55796f), front.localPosition);
		Assert.Equal(new Vector3(-2.399994f, -0.6100006f, 12.63f), back.localPosition);
		Engine.Step();
		// The Static direction freezes Z position on the truck and on the back trailer part.
		Assert.Equal(RigidbodyConstraints.FreezePositionZ, ai.rigidbody.constraints);
		Assert.Equal(RigidbodyConstraints.FreezePositionZ, back.rigidbody.constraints);

		Find("HayabusaBike").transform.position = new Vector3(246, 0, 55.5f);
		Engine.Step();
		// The bike 15.5 ahead switches off the trailer.
		Assert.False(trailer.activeSelf);
		NoErrors();
	}

	[Fact]
	public void APhysicsTruckSteersItsLaneChangesAndBrakesForColliderTwo () {
		GameObject trailer;
		TruckAI_Script right = Truck(246, CarDirection.Right, out trailer);
		Engine.Step();
		Transform t = right.transform;
		t.position = new Vector3(246, 0, 91);
		Engine.Step();
		// The truck steers a fixed 0.19 each way, where the car's steer angles vary.
		Assert.Equal(0.19f, right.FrontLeftWheel.steerAngle);
		t.position = new Vector3(256, 0, 91);
		t.rotation = Quaternion.Euler(0, 10, 0);
		Engine.Step();
		Assert.Equal(-0.19f, right.FrontLeftWheel.steerAngle);
		t.position = new Vector3(259.1f, 0, 91);
		t.rotation = Quaternion.Euler(0, 1, 0);
		Engine.Step();
		Assert.Equal(0, right.FrontRightWheel.steerAngle);

		GameObject ahead = Box("Collider2", new Vector3(259.1f, 2, 110));
		ahead.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
		Engine.Step();
		// Collider2 moves at 20 along z and sits 19 ahead; the truck and the trailer's back part
		// take its speed of 20, and the back wheels brake with 150.
		Assert.Equal(20, right.rigidbody.velocity.z);
		Assert.Equal(20, trailer.transform.Find("truck_back").rigidbody.velocity.z);
		Assert.Equal(150, right.BackLeftWheel.brakeTorque);

		t.position = new Vector3(246, 0, 200);
		right.setPosition(CarDirection.Right, null);
		Engine.Step();
		Assert.Equal(0, right.FrontLeftWheel.steerAngle);
		t.position = new Vector3(246, 0, 250);
		Engine.Step();
		Assert.Equal(0.19f, right.FrontLeftWheel.steerAngle);
		t.position = new Vector3(259.1f, 0, 250);
		t.rotation = Quaternion.Euler(0, -1, 0);
		Engine.Step();
		Assert.Equal(0, right.FrontLeftWheel.steerAngle);

		right.gameObject.SetActive(false);
		TruckAI_Script left = Truck(250, CarDirection.Left, out trailer);
		Engine.Step();
		left.transform.position = new Vector3(250, 0, 91);
		Engine.Step();
		// The left truck mirrors the right one with -0.19.
		Assert.Equal(-0.19f, left.FrontLeftWheel.steerAngle);
	}
}
