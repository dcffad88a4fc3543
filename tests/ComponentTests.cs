/*
 * Each test builds bare GameObjects, adds one game script, steps the engine stub and checks the
 * transforms, prefs or printed lines that result. Inputs a physics simulation would produce, such
 * as wheel rpm and ground hits, are set by hand.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The components that the game's three scenes don't hold, each in a small scene of its own.
public class ComponentTests : World {

	[Theory]
	[InlineData("HayabusaFemaleRagdoll", "ridergirl_character_Reference/ridergirl_character_Hips")]
	[InlineData("HayabusaRagdoll", "bike_riding_char_Reference/bike_riding_char_Hips")]
	[InlineData("OutlawBikerRagdoll", "outlawbiker_character_Reference/outlawbiker_character_Hips")]
	[InlineData("OutlawHelmetRagdoll", "outlawbiker_character_Reference/outlawbiker_character_Hips")]
	public void TheCameraFollowsARagdollByItsHipsFromAbove (string ragdoll, string hipsPath) {
		// Each bone is placed 1 unit above its parent, so the hips, two levels down, end 2 units
		// above the root; the clone at (10, 0, 30) puts them at (10, 2, 30).
		var prefab = new GameObject(ragdoll);
		GameObject parent = prefab;
		foreach (string bone in hipsPath.Split('/')) {
			var o = new GameObject(bone);
			o.transform.parent = parent.transform;
			o.transform.localPosition = new Vector3(0, 1, 0);
			parent = o;
		}
		// Instantiate copies activeSelf, so the inactive prefab gives an inactive clone that has
		// to be switched on.
		prefab.SetActive(false);
		var clone = (GameObject)Object.Instantiate(prefab, new Vector3(10, 0, 30), Quaternion.identity);
		clone.SetActive(true);
		var follow = new GameObject("Camera").AddComponent<CameraSmoothFollow>();
		follow.target = clone.transform;
		Engine.Step();
		// After one step the camera is 10 units above and 5 behind the hips, pitched down only
		// about 1 degree; after 300 more frames the pitch has risen to about 70.
		Assert.Equal(new Vector3(10, 12, 25), follow.transform.position);
		Assert.Equal(25, follow.height);
		Assert.Equal(0, follow.rotationDamping);
		Assert.InRange(follow.transform.eulerAngles.x, 0.5f, 2);
		Frames(300);
		Assert.InRange(follow.transform.eulerAngles.x, 69, 70.01f);
	}

	[Fact]
	public void AWheelSitsOnTheGroundOrHangsSteersSpinsAndMarksSlip () {
		var wheel = new GameObject("WheelFL");
		wheel.transform.position = new Vector3(0, 1, 0);
		WheelCollider collider = wheel.AddComponent<WheelCollider>();
		GameObject ground = new GameObject("Ground");
		ground.AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);
		var skid = new GameObject("Skid");
		var mesh = new GameObject("WheelMesh").AddComponent<WheelAlignment_Script>();
		mesh.CorrespondingCollider = collider;
		mesh.SlipPrefab = skid;

		// The ground box is 1 unit thick around y 0, so its top is at 0.5, where the wheel's
		// bottom rests: radius 0.5 below its centre at y 1, and the mesh stays at the collider's
		// centre.
		Engine.Step();
		Assert.Equal(new Vector3(0, 1, 0), mesh.transform.position);
		ground.SetActive(false);
		collider.steerAngle = 30;
		collider.rpm = 100;
		Frames(2);
		// With the ground switched off the wheel hangs by suspensionDistance: 1 minus 0.3 gives y
		// 0.7, while steerAngle shows as 30 degrees of yaw and rpm 100 as 10 degrees of spin.
		Assert.Equal(new Vector3(0, 0.7f, 0), mesh.transform.position);
		Assert.Equal(30, mesh.transform.eulerAngles.y, 0.01f);
		Assert.Equal(10, mesh.transform.eulerAngles.x, 0.01f);

		collider.groundHit = new WheelHit { point = new Vector3(0, 0.5f, 0), sidewaysSlip = 1 };
		Engine.Step();
		// A sideways slip of 1 leaves no skid mark, while -3 clones the skid prefab at the ground
		// hit point.
		Assert.Null(Find("Skid(Clone)"));
		collider.groundHit.sidewaysSlip = -3;
		Engine.Step();
		Assert.Equal(new Vector3(0, 0.5f, 0), Find("Skid(Clone)").transform.position);
	}

	[Theory]
	[InlineData(2, "truck2")]
	[InlineData(0, null)]
	public void SmoothFollowPicksTheTruckByThePrefAndFollowsIt (int pref, string chosen) {
		// The MonsterTruck pref picks which truck is switched on; with 0 none is, and the camera
		// stays at z 0 instead of ending 10 units behind the trucks at z 50.
		Prefs("MonsterTruck=" + pref);
		var trucks = Enumerable.Range(1, 4).Select(i => new GameObject("truck" + i)).ToArray();
		foreach (GameObject t in trucks) {
			t.transform.position = new Vector3(0, 0, 50);
			t.SetActive(false);
		}
		var follow = new GameObject("Camera").AddComponent<SmoothFollow>();
		follow.truck1 = trucks[0];
		follow.truck2 = trucks[1];
		follow.truck3 = trucks[2];
		follow.truck4 = trucks[3];
		Frames(60);
		Assert.Equal(chosen, trucks.SingleOrDefault(t => t.activeSelf)?.name);
		Assert.Equal(chosen == null ? 0 : 40, follow.transform.position.z, 0.01f);
	}

	[Fact]
	public void APopupRisesFadesAndGoesAfterTwoSeconds () {
		var popup = new GameObject("Popup");
		Renderer renderer = popup.AddComponent<Renderer>();
		popup.AddComponent<Popup>();
		Engine.Step();
		// Each step raises the popup 0.02 and lowers its alpha 0.02; it is still there after 119
		// steps and gone after 122.
		Assert.Equal(0.02f, popup.transform.position.y, 0.0001f);
		Assert.Equal(0.98f, renderer.material.color.a, 0.0001f);
		Frames(118);
		Assert.NotNull(Find("Popup"));
		Frames(3);
		Assert.Null(Find("Popup"));
	}

	[Fact]
	public void RotationcKeepsItsObjectUprightUnderATurningParent () {
		var parent = new GameObject("Bike");
		var child = new GameObject("Label");
		child.transform.parent = parent.transform;
		child.AddComponent<rotationc>();
		parent.transform.rotation = Quaternion.Euler(0, 90, 20);
		Engine.Step();
		// A world rotation whose w is nearly 1 is nearly the identity, so the script undoes the
		// parent's yaw and tilt.
		Assert.True(Mathf.Abs(child.transform.rotation.w) > 0.99999f);
	}

	[Fact]
	public void WaypointGizmosDrawASphereAtTheObjectAndEachChild () {
		var path = new GameObject("Waypoints");
		path.transform.position = new Vector3(1, 0, 0);
		foreach (float z in new[] { 10f, 20f }) {
			var point = new GameObject("Point");
			point.transform.parent = path.transform;
			point.transform.position = new Vector3(1, 0, z);
		}
		// OnDrawGizmos is called directly, and Lines must hold exactly three entries, one sphere
		// of radius 1 at the object and then one at each child in order, so nothing else may
		// print.
		path.AddComponent<DrawWaypointGizmos_Script>().OnDrawGizmos();
		Assert.Equal(new[] { "gizmo sphere (1.00, 0.00, 0.00) 1", "gizmo sphere (1.00, 0.00, 10.00) 1", "gizmo sphere (1.00, 0.00, 20.00) 1" }, Lines);
	}
}
