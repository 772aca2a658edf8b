/*
 * Tests small per-object scene scripts. Each test builds a throwaway scene 9 from a lambda using
 * Build helpers, runs a set number of frames and compares transforms, materials, audio and UI
 * values against figures worked out from the elapsed time. Frames advance 1/60 s and physics steps
 * 0.02 s, so Steps turns elapsed fixed time into the step count that most formulas use. Objects
 * are stored into locals inside the build lambda, which runs when the scene loads. The
 * ObjectTransform test uses the host's game scene instead, because it needs a GameControl player.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Build;

// The scene scripts, each in a small scene of the stand-in (ObjectTransform in the host's game scene).
public class SceneScriptTests : GameTest
{
	/// <summary>
	/// Registers the lambda as scene 9 and loads it, so objects are created as part of a scene
	/// load; with 0 frames the scene only loads. Any log line starting with Exception fails the
	/// test, which catches errors thrown inside script updates.
	/// </summary>
	void Scene(Action build, int frames = 1)
	{
		Engine.RegisterScene(9, build);
		Engine.LoadScene(9);
		Engine.Frames(frames);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	/// <summary>
	/// Rounded because fixed time adds up floats: 22 frames at 1/60 s make about 0.367 s, which is
	/// 18 steps of 0.02 s.
	/// </summary>
	static int Steps => (int)Math.Round(Time.fixedTime / 0.02f);

	/// <summary>
	/// Compares by distance, so the tolerance is a length; the message prints both vectors
	/// component by component.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
		Assert.True((expected - actual).magnitude < tolerance, $"({expected.x}, {expected.y}, {expected.z}) expected, got ({actual.x}, {actual.y}, {actual.z})");

	static void Near(float expected, float actual, float tolerance = 0.001f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

	/// <summary>
	/// yaw turns the camera about Y, and a yaw of 90 points it along +X; that is why the facing
	/// tests expect a forward of -X.
	/// </summary>
	static Camera Cam(Vector3 at, float yaw = 0)
	{
		Camera c = Go<Camera>("Cam");
		c.transform.position = at;
		c.transform.rotation = Quaternion.Euler(0, yaw, 0);
		return c;
	}

	// The host's plane, its own scripts off (a scene of these test scripts holds no GameControl).
	static Airplane Plane()
	{
		// The Airplane is disabled and marked as AI with no wheel colliders, so only the script
		// under test reads and changes its fields.
		Airplane a = Prefabs.Plane(0);
		a.enabled = false;
		a.isAI = true;
		a.wCollider = new WheelCollider[0];
		return a;
	}

	[Fact]
	public void SkyFollowsTheCamera()
	{
		Sky sky = null;
		Scene(() =>
		{
			Cam(new Vector3(10, 20, 30));
			sky = Go<Sky>("Sky");
		});
		// The sky takes the camera's position.
		Near(new Vector3(10, 20, 30), sky.transform.position);
	}

	[Fact]
	public void SeaWavesItsBumpMap()
	{
		Renderer sea = null;
		Scene(() => (sea = Go<MeshRenderer>("Sea")).gameObject.AddComponent<Sea>(), 60);
		float t = Time.fixedTime;
		// Sixty frames give about 1 s of fixed time; the bump-map offset moves around a circle of
		// radius 0.1 at 0.5 rad/s.
		Assert.True(t > 0.9f);
		Near(0.1f * Mathf.Sin(0.5f * t), sea.material.offsets["_BumpMap"].x);
		Near(0.1f * Mathf.Cos(0.5f * t), sea.material.offsets["_BumpMap"].y);
	}

	[Fact]
	public void UVscrollScrollsTheTextureAndWraps()
	{
		Renderer r = null;
		Scene(() =>
		{
			r = Go<MeshRenderer>("Water");
			r.gameObject.AddComponent<UVscroll>().scrollSpeedV = 0.5f;
		}, 90);
		// Ninety frames are 1.5 s, and a V speed of 0.5 gives an offset of 0.75.
		Near(0.5f, r.material.mainTextureOffset.x, 0.01f);
		Near(0.75f, r.material.mainTextureOffset.y, 0.01f);
	}

	[Fact]
	public void CloudTurnsEachPuffToTheCamera()
	{
		Transform[] puffs = null;
		Scene(() =>
		{
			Cam(Vector3.zero, 90);
			Transform clouds = Go<Cloud>("Clouds").transform;
			puffs = Many(2, i => Go("Puff", clouds).transform);
		});
		Assert.All(puffs, p => Near(-Vector3.right, p.forward));
	}

	[Fact]
	public void CloudPlaneTintGrowsWithTheCamerasDistance()
	{
		CloudPlane cp = null;
		Scene(() =>
		{
			Cam(new Vector3(0, 500, 0));
			cp = Go<CloudPlane>("CloudPlane");
			cp.cloudMat = new Material((Shader)null);
		});
		// With the camera 500 units up, the tint alpha is 0.2; moving the cloud plane up to 450
		// while the camera stays at 500 brings it to 0.
		Near(0.2f, cp.cloudMat.colors["_TintColor"].a);
		cp.transform.position = new Vector3(0, 450, 0);
		Engine.Frame();
		Near(0, cp.cloudMat.colors["_TintColor"].a);
	}

	[Fact]
	public void TreesFaceTheGameCamera()
	{
		Transform tree = null;
		Scene(() =>
		{
			// CameraControl is added but disabled; after 3 frames the tree has still turned to
			// face the camera.
			Cam(Vector3.zero, 90).gameObject.AddComponent<CameraControl>().enabled = false;
			tree = Go("Tree", Go<Trees>("Trees").transform).transform;
		}, 3);
		Near(-Vector3.right, tree.forward);
	}

	[Fact]
	public void GlowFacesTheCameraAndFades()
	{
		Mesh mesh = new Mesh { colors = new[] { Color.white } };
		Glow glow = null;
		Scene(() =>
		{
			Cam(new Vector3(0, 0, 100));
			glow = Go<MeshFilter>("Glow").gameObject.AddComponent<Glow>();
			glow.GetComponent<MeshFilter>().mesh = mesh;
		}, 6);
		Near(Vector3.forward, glow.transform.forward);
		// With the camera at z 100 the glow faces +Z. Its vertex colour starts at 0.6 and is
		// multiplied by 0.7 each physics step.
		Near(0.6f * Mathf.Pow(0.7f, Steps), mesh.colors[0].r);
	}

	[Fact]
	public void RippleSpreadsFadesAndGoes()
	{
		Mesh mesh = new Mesh { colors = new[] { Color.white } };
		Ripple ripple = null;
		Scene(() =>
		{
			ripple = Go<Ripple>("Ripple");
			MeshFilter ring = Go<MeshFilter>("Ring", ripple.transform);
			ring.mesh = mesh;
			ripple.ripple = ring.transform;
		}, 30);
		// The ring grows by 0.15 per step from 1. Its alpha starts at 2 and is multiplied by 0.95
		// per step, with one step fewer than the growth. After 100 more frames the object is
		// destroyed; == null uses UnityEngine.Object's equality, which is true for a destroyed
		// object.
		Near(1 + 0.15f * Steps, ripple.ripple.localScale.x);
		Near(2 * Mathf.Pow(0.95f, Steps - 1), mesh.colors[0].a);
		Engine.Frames(100);
		Assert.True(ripple == null);
	}

	[Fact]
	public void RotateSpinsAboutItsAxis()
	{
		Rotate r = null;
		Scene(() => (r = Go<Rotate>("Propeller")).Axis = Vector3.forward, 3);
		// Three frames turn it -75 degrees about Z, 25 degrees per frame.
		Near(Quaternion.Euler(0, 0, -75) * Vector3.up, r.transform.up);
	}

	[Fact]
	public void PlaneShadowLiesOnTheGroundBelowThePlane()
	{
		PlaneShadow shadow = null;
		Scene(() =>
		{
			BoxCollider ground = Go<BoxCollider>("Ground");
			// A layer-4 box of height 10 centred at y -5 has its top at y 0. The shadow lies there
			// facing up, keeps its (2, 0, 0) offset and reports the plane's height above the
			// ground, 100.
			ground.gameObject.layer = 4;
			ground.size = new Vector3(1000, 10, 1000);
			ground.center = new Vector3(0, -5, 0);
			Transform plane = Go("Plane").transform;
			plane.position = new Vector3(0, 100, 0);
			shadow = Go<PlaneShadow>("Shadow", plane);
			shadow.transform.localPosition = new Vector3(2, 0, 0);
		});
		Near(new Vector3(2, 0, 0), shadow.transform.position);
		Near(Vector3.up, shadow.transform.forward);
		Near(100, shadow.height);
		shadow.transform.parent.position = new Vector3(50, 0.5f, 0);
		Engine.Frame();
		Near(new Vector3(52, 0, 0), shadow.transform.position);
		Near(1, shadow.height);
	}

	[Fact]
	public void TiresmokeEmitsForAFifthOfASecond()
	{
		ParticleEmitter smoke = null;
		Scene(() =>
		{
			smoke = Go<ParticleEmitter>("TireSmoke");
			smoke.emit = false;
			smoke.gameObject.AddComponent<Tiresmoke>();
		});
		// The smoke emits on the first frame and has stopped after 13 more frames, 14 in all,
		// about 0.23 s.
		Assert.True(smoke.emit);
		Engine.Frames(13);
		Assert.False(smoke.emit);
	}

	[Fact]
	public void ParticleSoundPlaysWhenParticlesAreBorn()
	{
		ParticleSystem flak = null;
		ParticleSound sound = null;
		Scene(() =>
		{
			flak = Go<ParticleSystem>("Flak");
			sound = flak.gameObject.AddComponent<ParticleSound>();
			sound.XAudio = flak.gameObject.AddComponent<AudioSource>();
		}, 3);
		Assert.False(sound.XAudio.isPlaying);
		// A particle with a start lifetime of 2 and 1.5 left has lived 0.5 s; the sound starts
		// once such a particle appears.
		flak.particles.Add(new ParticleSystem.Particle { startLifetime = 2, lifetime = 1.5f });
		Engine.Frames(2);
		Assert.True(sound.XAudio.isPlaying);
		Near(0.5f, sound.timeAlive);
	}

	[Fact]
	public void CableStretchesToTheHookedPlaneAndSnapsBack()
	{
		Mesh mesh = new Mesh { vertices = new Vector3[4] };
		Cable cable = null;
		Airplane plane = null;
		Scene(() =>
		{
			cable = Go<MeshFilter>("Cable").gameObject.AddComponent<Cable>();
			cable.GetComponent<MeshFilter>().mesh = mesh;
			cable.gameObject.AddComponent<SphereCollider>().isTrigger = true;
			plane = Plane();
			plane.Hook = Go("Hook", plane.transform).transform;
			plane.Hook.localPosition = new Vector3(0, -1, -5);
			plane.isHooked = true;
		}, 3);
		// Through the trigger and isHooked, the cable's target becomes the hook, and vertices 1
		// and 3 move to the hook's position, the plane being at the origin. Unhooking clears the
		// target and returns vertex 1 to the origin.
		Assert.Same(plane.Hook, cable.target);
		Near(-60, mesh.bounds.center.x);
		Near(new Vector3(0, -1, -5), mesh.vertices[1]);
		Near(new Vector3(0, -1, -5), mesh.vertices[3]);
		plane.isHooked = false;
		Engine.Frame();
		Assert.Null(cable.target);
		Near(Vector3.zero, mesh.vertices[1]);
	}

	[Fact]
	public void ObjectTransformDriftsOrFollowsThePlayer()
	{
		// Scene 2 is loaded after the host starts, to get a GameControl and its player. Thirty
		// frames are 0.5 s, or 25 steps, so a drift of 1 per step reaches z 25.
		Host();
		Engine.LoadScene(2);
		Engine.Frames(2);
		ObjectTransform drift = Go<ObjectTransform>("Drift"), follow = Go<ObjectTransform>("Follow");
		drift.mov = new Vector3(0, 0, 1);
		follow.linkPlayer = true;
		Engine.Frames(30);
		Airplane player = Find<GameControl>().player;
		Near(player.transform.position, follow.transform.position, 3);
		Near(new Vector3(0, 0, 25), drift.transform.position);
		NoErrors("");
	}

	[Fact]
	public void FingerMoveSwingsTurnsOrBlinks()
	{
		FingerMove move = null, turn = null, blink = null;
		Scene(() =>
		{
			move = Go<FingerMove>("Finger");
			move.transform.localPosition = new Vector3(5, 0, 0);
			move.moveDir = Vector3.up;
			turn = Go<FingerMove>("Turn");
			turn.isRotate = true;
			turn.phase = 0.25f;
			blink = Go<Image>("Blink").gameObject.AddComponent<FingerMove>();
			blink.isBlink = true;
			foreach (FingerMove f in new[] { move, turn, blink }) (f.freq, f.mag) = (1, 10);
		}, 10);
		// freq 1 with 6.28 gives about one cycle a second; phase 0.25 shifts the time, and blink
		// sets alpha to 0.6 plus half the sine.
		float s = Mathf.Sin(6.28f * Time.time);
		Near(new Vector3(5, 10 * s, 0), move.transform.localPosition);
		Near(10 * Mathf.Sin(6.28f * (Time.time + 0.25f)), turn.transform.eulerAngles.z, 0.01f);
		Near(0.6f + 0.5f * s, blink.GetComponent<Image>().color.a);
	}

	[Fact]
	public void RadioImageCyclesItsIcons()
	{
		RadioImage radio = null;
		// Sprites(4) makes four icons; after 18 steps the one at index 2 is shown.
		Scene(() => (radio = Go<Image>("Radio").gameObject.AddComponent<RadioImage>()).ui_icon = Sprites(4), 22);
		Assert.Equal(18, Steps);
		Assert.Same(radio.ui_icon[2], radio.GetComponent<Image>().sprite);
	}

	[Fact]
	public void NumberDisplayRollsToTheSavesFigures()
	{
		GameData.Init();
		GameData.LoadGame();
		GAMESAVE save = GameData.gameSave;
		long funds = save.funds, gold = save.diamonds;
		NumberDisplay nd = null;
		Scene(() =>
		{
			nd = Go<NumberDisplay>("Numbers");
			nd.textFund = Text("Funds", nd.transform);
			nd.textDiamond = Text("Gold", nd.transform);
			nd.textFuel = Text("Fuel", nd.transform);
		}, 0);
		Assert.Equal(funds.ToString("#,##0"), nd.textFund.text);
		save.funds += 1000;
		save.diamonds += 3;
		save.fuel -= 2;
		Engine.Frame();
		Assert.Equal((funds + 50).ToString("#,##0"), nd.textFund.text);
		Assert.Equal((gold + 1).ToString(), nd.textDiamond.text);
		Engine.Frames(100);
		Assert.Equal(save.funds.ToString("#,##0"), nd.textFund.text);
		Assert.Equal((gold + 3).ToString(), nd.textDiamond.text);
		Assert.Equal(save.fuel + "/" + GameData.maxFuel, nd.textFuel.text);
	}

	[Fact]
	public void TouchStickFollowsTheTouchWithinItsLimitsAndRecentres()
	{
		TouchStick stick = null;
		Scene(() =>
		{
			stick = Ui<TouchStick>("Stick");
			stick.transform.position = new Vector3(200, 200, 0);
			stick.nub = Ui("Nub", stick.transform);
		}, 0);
		// The stick's centre is at (200, 200), so a touch at (230, 180) moves the nub to about
		// (30, -20). A touch 100 to the right gives x 0.41, and after release x is multiplied by
		// 0.9 per frame: 0.41 to 0.369.
		Input.SetTouch(new Vector2(230, 180));
		Engine.Frame();
		Near(new Vector3(30.03f, -20.02f, 0), stick.nub.localPosition);
		Input.SetTouch(new Vector2(300, 200));
		Engine.Frame();
		Near(0.41f, stick.joystick.x);
		Input.ClearTouch();
		Engine.Frame();
		Near(0.369f, stick.joystick.x);
	}

	[Fact]
	public void WaveTestFollowsItsTargetAndSetsTheWave()
	{
		WaveTest waves = null;
		Scene(() =>
		{
			waves = Go<WaveTest>("Waves");
			waves.transform.position = new Vector3(0, -2, 0);
			waves.target = Go("Ship").transform;
			waves.target.position = new Vector3(30, 5, -40);
			waves._wave = new[] { 0.1f, 0.2f, 3, 4 };
		});
		// Takes the target's x and z but keeps its own y of -2, and publishes _wave as the global
		// Vector4.
		Near(new Vector3(30, -2, -40), waves.transform.position);
		Assert.Equal(new Vector4(0.1f, 0.2f, 3, 4), Shader.globals["_wave"]);
	}

	[Fact]
	public void WaveCameraAppliesTheSkyOrbitsAndChases()
	{
		Sky sky = null;
		WaveCamera wc = null;
		Scene(() =>
		{
			sky = Go<Sky>("Sky");
			sky.fogColor = new Color(0.1f, 0.2f, 0.3f, 1);
			sky.fogDensity = 0.003f;
			sky.cubeMap = new Cubemap();
			Rigidbody ship = Go<Rigidbody>("Ship");
			ship.useGravity = false;
			ship.transform.position = new Vector3(0, 10, 0);
			wc = Go<Camera>("Cam").gameObject.AddComponent<WaveCamera>();
			wc.sky = sky;
			wc.target = ship.transform;
			wc.rotateCam = Go("RotateCam").transform;
		}, 2);
		Camera cam = wc.GetComponent<Camera>();
		// The sky's fog density, fog colour and cube map go to RenderSettings, the camera
		// background and a shader global. In chase mode the field of view is 40 and the camera
		// looks at the ship from 1.5 times the length of (3.5, 15, 0). UICamera switches within
		// one frame to 55 degrees and the fixed spot (0, 12.8, -15).
		Assert.Equal(0.003f, RenderSettings.fogDensity);
		Assert.Equal(sky.fogColor, cam.backgroundColor);
		Assert.Same(sky.cubeMap, Shader.globals["CubeMap"]);
		Assert.Equal(40, cam.fieldOfView);
		Near((wc.target.position - wc.transform.position).normalized, wc.transform.forward);
		Near(1.5f * new Vector3(3.5f, 15, 0).magnitude, (wc.target.position - wc.transform.position).magnitude, 0.01f);
		wc.UICamera();
		Engine.Frame();
		Assert.Equal(55, cam.fieldOfView);
		Near(new Vector3(0, 12.8f, -15), wc.transform.position);
	}

	[Fact]
	public void WaveShipFloatsSailsAndSinksWhenDestroyed()
	{
		WaveShip ship = null;
		Scene(() =>
		{
			ship = Go<Rigidbody>("Ship").gameObject.AddComponent<WaveShip>();
			ship.GetComponent<Rigidbody>().useGravity = false;
			ship.transform.position = new Vector3(0, -10, 0);
			// Type -1 and empty arrays leave nothing to fade or collide. With zero wave heights
			// the surface is at y 0, so the shadow sits at y 0 under the ship. After Explode, 30
			// frames leave it dead, playing audio and sinking faster than 0.3 downward.
			ship.type = -1;
			ship.shadow = Go("Shadow").transform;
			ship.collisions = new MeshCollider[0];
			ship.fadeObjects = new Transform[0];
			ship.fadeMats = new Material[0];
			ship.wave = Go<WaveTest>("Waves");
			ship.wave.target = ship.transform;
			ship.wave._wave = new float[4];
		}, 60);
		Vector3 at = ship.transform.position;
		Assert.True(at.y > -10 && at.z > 0, $"rises to the surface and sails ahead: {at.y} {at.z}");
		Near(new Vector3(at.x, 0, at.z), ship.shadow.position);
		ship.Explode();
		Engine.Frames(30);
		Assert.True(ship.isDead && ship.XAudio.isPlaying);
		Assert.True(ship.GetComponent<Rigidbody>().velocity.y < -0.3f);
	}

	[Fact]
	public void SceneTestAppliesTheSky()
	{
		// Fog is turned off beforehand, so the assertion shows that SceneTest turned it on; it
		// also sets the target frame rate to 60.
		RenderSettings.fog = false;
		Sky sky = null;
		SceneTest st = null;
		Scene(() =>
		{
			sky = Go<Sky>("Sky");
			sky.fogDensity = 0.002f;
			sky.fogColor = Color.red;
			sky.fogMap = new Cubemap();
			st = Go<SceneTest>("SceneTest");
			st.GameCam = Go<Camera>("Cam");
		});
		Assert.True(RenderSettings.fog);
		Assert.Equal(0.002f, RenderSettings.fogDensity);
		Assert.Equal(Color.red, st.GameCam.backgroundColor);
		Assert.Same(sky.fogMap, Shader.globals["FogMap"]);
		Assert.Equal(60, Application.targetFrameRate);
	}

	[Fact]
	public void VRCamTurnsWithTheGyro()
	{
		VRCam vr = null;
		Scene(() => vr = Go<VRCam>("VR"));
		Quaternion q = Quaternion.Euler(10, 20, 30);
		// VRCam enables the gyro and applies its attitude with y and z swapped and w negated; the
		// check compares the two rotations by angle.
		Input.gyro.attitude = q;
		Engine.Frame();
		Assert.True(Input.gyro.enabled);
		Assert.True(Quaternion.Angle(new Quaternion(q.x, q.z, q.y, -q.w), vr.transform.localRotation) < 0.1f);
	}

	[Fact]
	public void GearTestSetsTheWheelsFromTheGroundAndSmokesOnTouchdown()
	{
		Airplane plane = null;
		GearTest gear = null;
		Scene(() =>
		{
			plane = Plane();
			// Kinematic at 1000 with the gear down (state 2): after 3 frames the wheels are in the
			// air and unmoved, motorTorque is 1, wheel collider 1 has moved from layer 2 to 10,
			// and no smoke exists.
			plane.GetComponent<Rigidbody>().isKinematic = true;
			plane.transform.position = new Vector3(0, 1000, 0);
			plane.gearState = 2;
			gear = plane.gameObject.AddComponent<GearTest>();
			gear.plane = plane;
			gear.wCollider = Many(2, i => Go<WheelCollider>("WheelCollider", plane.transform));
			gear.wCollider[1].gameObject.layer = 2;
			gear.wheel = Many(2, i => Go("Wheel", plane.transform).transform);
			gear.susPosition = new float[2];
			gear.tireSmoke = Go("TireSmoke");
			Engine.MakePrefab(gear.tireSmoke);
		}, 3);
		Assert.Equal(1, gear.wCollider[0].motorTorque);
		Near(0, gear.wheel[0].localPosition.x);
		Assert.False(gear.grounded || gear.wCollider[0].isGrounded);
		Assert.Equal(10, gear.wCollider[1].gameObject.layer);
		Assert.DoesNotContain(Engine.SceneObjects, g => g.name.StartsWith("TireSmoke"));

		Go<BoxCollider>("Ground").transform.position = new Vector3(0, 998.9f, 0);	// its top 0.6 below the wheels
		// A unit box at 998.9 has its top at 999.4. The wheels touch it, wheel 0 moves to local x
		// -0.2 and one TireSmoke copy appears, parented to the plane. Gear state 1 then resets the
		// wheel, clears grounded and returns the layer to 2.
		Engine.Frames(2);
		Near(-0.2f, gear.wheel[0].localPosition.x);
		Assert.True(gear.grounded && gear.wCollider[1].isGrounded);
		Assert.Same(plane.transform, Assert.Single(Engine.SceneObjects, g => g.name.StartsWith("TireSmoke")).transform.parent);
		plane.gearState = 1;
		Engine.Frames(2);
		Near(0, gear.wheel[0].localPosition.x);
		Assert.False(gear.grounded);
		Assert.Equal(2, gear.wCollider[1].gameObject.layer);
	}

	// On a ship, or standing alone in the scene.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TurretTestAimsWithTheTiltUpToItsLimit(bool onShip)
	{
		TurretTest turret = null;
		Scene(() =>
		{
			turret = Go<Rigidbody>("Turret", onShip ? Go("Ship").transform : null).gameObject.AddComponent<TurretTest>();
			turret.GetComponent<Rigidbody>().useGravity = false;
			turret.transform.localEulerAngles = new Vector3(0, 90, 0);
		}, 0);
		// Starting from y 90, a tilt of 0.5 turns the turret to between 100 and 169 after 30
		// frames and stops it at 170 after 150 frames. The GUI label prints the final angles.
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Engine.Frames(30);
		Assert.InRange(turret.transform.localEulerAngles.y, 100, 169);
		Engine.Frames(120);
		Near(170, turret.transform.localEulerAngles.y, 0.1f);
		Assert.Equal("EulerAngles: (0.0, 170.0, 0.0)", GUILayout.lastLabel);
	}

	[Fact]
	public void AgilTestRaisesTheGearAndSpinsThePlane()
	{
		Airplane plane = null;
		AgilTest agil = null;
		Scene(() =>
		{
			plane = Plane();
			plane.gearState = 2;
			plane.agilAdjust = 0.5f;
			agil = plane.gameObject.AddComponent<AgilTest>();
		}, 60);
		// AgilTest takes agilAdjust from the plane, raises the gear from 2 to 1 and spins the
		// plane at about 1.5 rad/s about Y; angVMag is the magnitude of angV.
		Assert.Equal(0.5f, agil.agilAdjust);
		Assert.Equal(1, plane.gearState);
		Assert.InRange(agil.angV.y, 1.3f, 1.7f);
		Near(agil.angV.magnitude, agil.angVMag);
	}

	[Fact]
	public void CopyPlaneCopiesTargetsAndRepointsTheMission()
	{
		Target a = null, b = null;
		Airplane planeA = null, planeB = null;
		Mission mission = null;
		Scene(() =>
		{
			a = Go<Target>("A");
			a.transform.position = new Vector3(5, 6, 7);
			a.blood = 30;
			a.isTurret = true;
			b = Go<Target>("B");
			(planeA, planeB) = (Plane(), Plane());
			// targetsA and targetsB pair up by index. CopyPlane copies position, blood and
			// isTurret from each A to its B and repoints the mission's objectives and planeB's
			// ai_state, enemy and waypoints from the A objects to the B ones.
			planeA.ai_state = 3;
			planeA.enemy = a.transform;
			planeA.waypoint = new[] { a.transform };
			mission = Go<Mission>("Mission");
			mission.objectives = new[] { new Objective { enemy = new[] { a.transform }, friendly = new[] { planeA.transform }, targets = new Transform[0] } };
			CopyPlane copy = Go<CopyPlane>("Copy");
			copy.mission = mission;
			copy.targetsA = new Target[] { a, planeA };
			copy.targetsB = new Target[] { b, planeB };
		});
		Near(a.transform.position, b.transform.position);
		Assert.True(b.blood == 30 && b.isTurret);
		Assert.Same(b.transform, mission.objectives[0].enemy[0]);
		Assert.Same(planeB.transform, mission.objectives[0].friendly[0]);
		Assert.Equal(3, planeB.ai_state);
		Assert.Same(b.transform, planeB.enemy);
		Assert.Same(b.transform, planeB.waypoint[0]);
	}

	[Fact]
	public void StringTestPrintsTheTextWithoutTags()
	{
		Scene(() => Go<StringTest>("StringTest"));
		// The logged line holds the mission text with its markup tags removed.
		Assert.Contains(log, l => l.Contains("Protect the convoy from enemy fighter."));
	}
}
