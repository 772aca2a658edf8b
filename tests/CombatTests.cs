/*
 * Each test plays the host's game from its menu into the first campaign mission, adds planes,
 * targets or shots built on the spot, runs frames and checks positions, health, AI states and kill
 * counts. StartGame must run first: it fills game and player, which Near, the setups and the
 * checks read. Body builds a target with a body, a box collider and live and dead children. Place
 * makes that target a prefab and returns the running copy, so later settings go on what Place
 * returns.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The AI, and weapons and damage, in the game scene the host starts, with the stand-in's physics.
public class CombatTests : GameTest
{
	/// <summary>
	/// Both are set by StartGame and stay null until it runs.
	/// </summary>
	GameControl game;
	Airplane player;

	// The first campaign mission, flown from the menu; the player at 1000 m heading +z at 90 m/s.
	void StartGame()
	{
		// At 1/60 s a frame, the clicks wait 320 frames (about 5.3 s), and the mission then gets
		// 420 frames (7 s) before scene 2 is checked.
		Host("frames 320", "click ButtonCampaigns", "click ButtonCampaign 0", "click ButtonMission", "click ButtonStart", "frames 420");
		Assert.Equal(2, Engine.SceneIndex);
		game = Find<GameControl>();
		player = game.player;
	}

	/// <summary>
	/// This is an offset from where the player is now, so later calls place things relative to the
	/// moved plane.
	/// </summary>
	Vector3 Near(float x, float y, float z) => player.transform.position + new Vector3(x, y, z);

	// An enemy plane of the host's prefabs in that AI state, heading +z, its route straight on.
	Airplane Ai(int state, Vector3 at, float speed = 100)
	{
		Airplane a = Object.Instantiate(Prefabs.Planes[1], at, Quaternion.identity);
		a.isAI = true;
		a.ai_state = state;
		a.ai_initSpeed = speed;
		a.tag = "AirR";
		// The route is one point 20 km ahead, and Point gives it speed 100 whatever speed was
		// passed, so the leader at 60 has its point rescaled.
		a.waypoint = new[] { Point(at + new Vector3(0, 0, 20000)) };
		a.InitSpec();
		return a;
	}

	// A waypoint; its z scale is the speed to fly there.
	static Transform Point(Vector3 at)
	{
		Transform t = Build.Go("Point").transform;
		t.position = at;
		t.localScale = new Vector3(1, 1, 100);
		return t;
	}

	// A scene object as Unity loads one (serialized: arrays never null): built as a prefab, then instantiated.
	static T Place<T>(T made) where T : Component
	{
		// The caller's object becomes the prefab. Fields set on it before this call are on the
		// object that gets copied; later changes must go on the result.
		Engine.MakePrefab(made.gameObject);
		return Object.Instantiate(made);
	}

	// A target with a box collider and a body (no gravity: the stand-in has no ground contact), not yet placed;
	// drag damps the push the movers add every step and the turns (the stand-in has no inertia tensor).
	static T Body<T>(Vector3 at, float size, int type = 0) where T : Target
	{
		GameObject g = Build.Go(typeof(T).Name);
		g.transform.position = at;
		Rigidbody rb = g.AddComponent<Rigidbody>();
		rb.useGravity = false;
		rb.drag = 1;
		rb.angularDrag = 2;
		g.AddComponent<BoxCollider>().size = Vector3.one * size;
		T t = g.AddComponent<T>();
		t.type = type;
		t.live = Build.Go("Live", g.transform).transform;
		t.dead = Build.Go("Dead", g.transform).transform;
		// Dead starts hidden; the bomb test checks that a kill hides Live and shows Dead.
		t.dead.gameObject.SetActive(false);
		return t;
	}

	// A path through these points (AI_mesh vertices: the scripts read x, y, z as -x, z, y).
	static Mesh Path(Component from, Vector3[] loop) =>
		new Mesh { vertices = loop.Select(l => l + from.transform.position).Select(w => new Vector3(-w.x, w.z, w.y)).ToArray() };

	static int Count<T>(System.Func<T, bool> which) where T : Object => Object.FindObjectsOfType(typeof(T)).Cast<T>().Count(which);

	[Fact]
	public void AiPlaneChasesAndShootsThePlayer()
	{
		StartGame();
		// It starts about 352.6 m off (the square root of 40² + 15² + 350²), at 130 m/s against
		// the player's 90.
		Airplane a = Ai(3, Near(40, 15, -350), 130);
		a.enemy = player.transform;
		// 300 frames are 5 s. With both speeds held, a 40 m/s edge closes about 200 m of the 350 m
		// in z, leaving roughly 156 m; the check allows 250.
		Engine.Frames(300);
		Assert.True((a.transform.position - player.transform.position).magnitude < 250, "closes in");
		Assert.True(Count<Bullet>(b => b.self == a) > 0, "its guns fire");
		Assert.True(player.blood < player.fullblood, "its bullets hit the player");
		Assert.Equal(3, a.ai_state);
	}

	[Fact]
	public void AiPlanesPatrolEscortTakeOffBombAndBreakOff()
	{
		StartGame();
		Airplane patrol = Ai(2, Near(3000, 0, 0));
		// The second point is 800 m further right than the first, so once past the first the
		// patrol's velocity must turn to +x, with wp_i at 1.
		patrol.waypoint = new[] { Point(Near(3000, 0, 400)), Point(Near(3800, 0, 1400)) };
		Airplane leader = Ai(2, Near(-1500, 0, 1500), 60);
		leader.waypoint[0].localScale = new Vector3(1, 1, 60);
		Airplane wing = Ai(1, Near(-1650, 0, 1350), 90);
		wing.enemy = leader.transform;
		// It starts grounded 810 m below the player with a takeoff delay of 20. After one frame
		// its gearState must be 2, and then it is given 70 m/s along its nose.
		Airplane climber = Ai(5, Near(-3000, -810, 0));
		climber.grounded = true;
		climber.takeoffDelay = 20;
		Airplane bomber = Ai(6, Near(-6000, 0, 0), 50);
		Airplane breaker = Ai(7, Near(6000, 0, 0), 50);
		breaker.takeoffDelay = 30;
		breaker.next_state = 3;
		breaker.breakVector = new Vector3(0.5f, 0, 0);
		Engine.Frame();
		Assert.Equal(2, climber.gearState);
		climber.GetComponent<Rigidbody>().velocity = 70 * climber.transform.forward;
		// This keeps the closest approach over all 360 frames, not the end distance. The wingman
		// starts about 141 m from its slot, 100 m off in both x and z.
		float slot = 1e9f;
		for (int f = 1; f <= 360; f++)
		{
			Engine.Frame();
			slot = System.Math.Min(slot, (wing.transform.position - Slot(wing)).magnitude);
			if (f == 120) Assert.Equal(0.5f, breaker.joystick.x);
		}

		Assert.Equal(1, patrol.wp_i);
		Assert.True(patrol.GetComponent<Rigidbody>().velocity.x > 0, "the patrol turns to its next waypoint");
		Assert.True(slot < 80 && wing.throttle < 1, "the wingman takes its slot (100 m aside at first) and throttles back");
		Assert.True(climber.transform.position.y > 200 && climber.gearState == 1, "the plane climbs out and raises its gear");
		Assert.Equal((3, player.transform), (climber.ai_state, climber.enemy));
		Assert.Equal(6, Count<Bomb>(b => b.self == bomber));
		Assert.Equal((2, 4, "Close"), (bomber.ai_state, bomber.sec_weapon, bomber.anim.lastPlayed));
		Assert.Equal((3, player.transform), (breaker.ai_state, breaker.enemy));
	}

	// The wingman's place: 50 m left of and behind its leader.
	static Vector3 Slot(Airplane wing)
	{
		Transform leader = wing.enemy;
		// For a leader heading +z, Cross(up, forward) is (1, 0, 0), so the slot is the leader plus
		// (-50, 0, -50).
		return leader.position - 50 * Vector3.Cross(Vector3.up, leader.forward).normalized - 50 * leader.forward;
	}

	[Fact]
	public void AiPlaneAttacksItsGroundTargetThenTurnsOnThePlayer()
	{
		StartGame();
		Vector3 g = new Vector3(-4000, 10, 2000);
		Target depot = Place(Body<Target>(g, 30, 5));
		depot.blood = depot.fullblood = 300;
		// The plane starts 390 m above and 900 m short of the depot. The depot's placed copy,
		// named Target(Clone), is its first waypoint.
		Airplane a = Ai(4, g + new Vector3(0, 390, -900));
		a.waypoint = new[] { depot.transform, Point(g + new Vector3(0, 500, 3000)) };
		Engine.Frames(300);
		Assert.Equal((4, 1, "Target(Clone)"), (a.ai_state, a.sub_state, a.enemy.name));
		Assert.True(depot.blood < 300, "its bullets hit the target");
		Engine.Frames(240);
		Assert.True(depot.isDead);
		Assert.Equal((3, player.transform), (a.ai_state, a.enemy));
		// This checks that the save's building kills stay 0 when the kill is the AI plane's.
		Assert.Equal(0L, GameData.gameSave.buildingKills);
	}

	[Fact]
	public void TurretsAndFlakFireAtThePlayer()
	{
		StartGame();
		Target site = Body<Target>(Near(0, -200, 450), 10);
		site.isTurret = true;
		AntiAir gun = Build.Go("Gun", site.transform).AddComponent<AntiAir>();
		gun.rotor = gun.transform;
		gun.turret = Build.Go("Barrel", gun.transform).transform;
		gun.bullet = Prefabs.Bullet;
		// The gun was built under the site, so the placed copy carries its own gun; gun is looked
		// up again to get that one.
		site = Place(site);
		gun = Find<AntiAir>();
		AntiAirFlak flak = Build.Go("Flak").AddComponent<AntiAirFlak>();
		flak.transform.position = Near(0, 0, 3000);
		// The explosion is made a prefab, so each burst is a clone named Burst(Clone) and is found
		// by that name.
		flak.explosion = Build.Go("Burst");
		Engine.MakePrefab(flak.explosion);
		Engine.Frames(120);
		Assert.True(Count<Bullet>(b => b.self == site) > 0, "the turret fires");
		Assert.True(player.blood < player.fullblood, "its bullets hit the player");
		Assert.Equal(player.transform, gun.enemy);

		site.Explode();
		Engine.Frames(40);
		Assert.Equal(0, Count<Bullet>(b => b.self == site));
		GameObject[] bursts = Engine.SceneObjects.Where(o => o.name == "Burst(Clone)").ToArray();
		Assert.True(bursts.Length >= 2, "the flak bursts again and again");
		Assert.All(bursts, b => Assert.InRange((b.transform.position - flak.transform.position).magnitude, 0, 410));

		// A gun on no site: its bullets have no shooter, and still hit.
		int blood = player.blood;
		gun = Build.Go("LoneGun").AddComponent<AntiAir>();
		gun.transform.position = Near(0, -200, 450);
		gun.rotor = gun.transform;
		gun.turret = Build.Go("Barrel", gun.transform).transform;
		gun.bullet = Prefabs.Bullet;
		Engine.Frames(120);
		Assert.True(player.blood < blood, "its bullets hit the player");
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void ShipsCarsAndTrainsFollowTheirPaths()
	{
		StartGame();
		// The loop is a 150 m square relative to each mover's start, ending back at the start.
		Vector3[] loop = { new Vector3(0, 0, 150), new Vector3(150, 0, 150), new Vector3(150, 0, 0), Vector3.zero };
		TargetShip ship = Body<TargetShip>(new Vector3(5000, 0, -5000), 20, 1);
		ship.addForce = new Vector3(0, 0, 0.5f);
		ship.GetComponent<Rigidbody>().angularDrag = 10;
		ship.shadow = Build.Go("Shadow", ship.transform).transform;
		ship.AI_mesh = Path(ship, loop);
		Car car = Body<Car>(new Vector3(5000, 0, 5000), 4, 2);
		car.speed = 0.5f;
		car.AI_mesh = Path(car, loop);
		Train train = Body<Train>(new Vector3(-5000, 0, -5000), 10, 2);
		train.speed = 20;
		train.steer = 2;
		train.AI_mesh = Path(train, loop);
		Target[] movers = { Place(ship), Place(car), Place(train) };
		// These are the start points of the placed copies; adding loop[1] to each gives the second
		// waypoint that the closest check measures to.
		Vector3[] from = movers.Select(t => t.transform.position).ToArray();
		// Straight on, each would pass its first waypoint 150 m wide of the second: it turns for it.
		float[] closest = { 1e9f, 1e9f, 1e9f };
		for (int f = 0; f < 900; f++)
		{
			Engine.Frame();
			for (int i = 0; i < 3; i++)
				closest[i] = System.Math.Min(closest[i], (from[i] + loop[1] - movers[i].transform.position).magnitude);
		}
		Assert.True(((TargetShip)movers[0]).AI_index >= 2 && ((Car)movers[1]).AI_index >= 2 && ((Train)movers[2]).AI_index >= 1, "waypoints passed");
		Assert.All(closest, d => Assert.InRange(d, 0, 60));
	}

	[Fact]
	public void PlayerBulletsHurtATargetAboveItsThresholdAndCountTheKill()
	{
		StartGame();
		Target drone = Body<Target>(Near(0, 0, 150), 20);
		drone.threshold = 1000;
		drone = Place(drone);
		// Drag 0 and the player's own velocity keep the drone 150 m ahead in the line of fire. Its
		// threshold was set before Place, so the copy has it.
		drone.GetComponent<Rigidbody>().drag = 0;
		drone.GetComponent<Rigidbody>().velocity = player.GetComponent<Rigidbody>().velocity;
		long kills = GameData.gameSave.planeKills;
		Host("click UIGunDown", "frames 60");
		Assert.True(Count<Bullet>(b => b.self == player) > 0, "the guns fire");
		Assert.Equal(100, drone.blood);

		// With no threshold, five frames of hits must lower the drone's blood without killing it.
		drone.threshold = 0;
		Host("frames 5");
		Assert.InRange(drone.blood, 1, 99);
		Host("frames 60", "click UIGunUp");
		Assert.True(drone.isDead);
		Assert.Equal(kills + 1, GameData.gameSave.planeKills);
		Assert.Equal(1, game.planeKills);
		Assert.Equal(0, game.ui_eblood.localScale.x);
	}

	[Fact]
	public void BombBlastDestroysEachTargetKindItsOwnWay()
	{
		StartGame();
		Vector3 c = new Vector3(3000, 0, 3000);
		// Around c, the bridge is 12 m up and 20 m to -z, the ship 25 m to +x, the car 20 m to -x
		// and the house 20 m to +z. The bridge's body is kinematic with gravity on, so it hangs
		// until the blast; later it must fall below 2 m and be kinematic again.
		Bridge bridge = Body<Bridge>(c + new Vector3(0, 12, -20), 16, 5);
		bridge.GetComponent<Rigidbody>().isKinematic = true;
		bridge.GetComponent<Rigidbody>().useGravity = true;
		TargetShip ship = Body<TargetShip>(c + new Vector3(25, 0, 0), 20, 1);
		ship.isKinematic = true;
		ship.shadow = Build.Go("Shadow", ship.transform).transform;
		Car car = Body<Car>(c + new Vector3(-20, 1, 0), 4, 2);
		Target house = Body<Target>(c + new Vector3(0, 5, 20), 10, 5);
		Target[] all = { bridge = Place(bridge), ship = Place(ship), car = Place(car), house = Place(house) };
		Damage ruin = Build.Go("Ruin").AddComponent<Damage>();
		ruin.type = 5;
		ruin.gameObject.AddComponent<MeshCollider>();
		ruin.live = Build.Go("Live", ruin.transform).AddComponent<MeshRenderer>();
		ruin.dead = Build.Go("Dead", ruin.transform).AddComponent<MeshRenderer>();
		ruin.dead.enabled = false;
		Engine.Frame();
		GAMESAVE save = GameData.gameSave;
		var before = (save.planeKills, save.shipKills, save.carKills, save.buildingKills);

		// Dropped from 30 m at 30 m/s, the bomb lands in about 1 s, within the 60 frames waited.
		Bomb bomb = Object.Instantiate(Prefabs.Bomb, c + new Vector3(0, 30, 0), Quaternion.identity).GetComponent<Bomb>();
		bomb.self = player;
		bomb.strength = 500 * player.bStrength;
		bomb.GetComponent<Rigidbody>().velocity = new Vector3(0, -30, 0);
		Engine.Frames(60);
		// A destroyed Unity object tests false, so this checks that the bomb is gone.
		Assert.False(bomb);
		Assert.All(all, t => Assert.True(t.isDead, t.name + " is destroyed"));
		// Only three counts move: buildings by two (the bridge and the house), and ships and cars
		// by one each.
		Assert.Equal((before.planeKills, before.shipKills + 1, before.carKills + 1, before.buildingKills + 2),
			(save.planeKills, save.shipKills, save.carKills, save.buildingKills));
		Assert.True(car.GetComponent<Rigidbody>().velocity.y > 6 && car.GetComponent<Collider>().material.dynamicFriction == 1, "the car is thrown");
		Assert.False(house.live.gameObject.activeSelf || house.GetComponent<Collider>().enabled);
		Assert.True(house.dead.gameObject.activeSelf, "the building is swapped for its ruin");
		Assert.False(bridge.live.gameObject.activeSelf);
		Assert.True(bridge.dead.gameObject.activeSelf);
		Assert.False(ship.GetComponent<Rigidbody>().isKinematic);

		Engine.Frames(180);
		Assert.True(bridge.transform.position.y < 2 && bridge.GetComponent<Rigidbody>().isKinematic, "the bridge falls into the water and stays");
		Assert.True(ship.transform.position.y < -1, "the ship sinks");
		Assert.True(car.transform.position.y > 5);

		// Hit directly rather than by a blast, Damage must still swap renderers and turn off its
		// mesh collider.
		ruin.Hit(150);
		Assert.True(ruin.isDead && !ruin.live.enabled && ruin.dead.enabled && !ruin.GetComponent<MeshCollider>().enabled, "Damage swaps a building too");
	}

	[Fact]
	public void RocketsAndTorpedoesHitTheirTargets()
	{
		StartGame();
		Vector3 c = new Vector3(-3000, 0, 3000);
		Target boat = Body<Target>(c + new Vector3(0, 2, 0), 6, 1);
		TargetShip ship = Body<TargetShip>(c + new Vector3(200, 0, 0), 20, 1);
		ship.shadow = Build.Go("Shadow", ship.transform).transform;
		boat = Place(boat);
		ship = Place(ship);
		// Both copies get 5000 blood, so one hit cannot kill and each weapon's exact loss can be
		// checked.
		boat.blood = ship.blood = 5000;

		// The rocket starts 100 m short and 20 m up, aimed along (0, -20, 95), close to the line
		// (0, -18, 100) to the boat. At 100 m/s it arrives in about 1 s.
		Rocket rocket = Object.Instantiate(Prefabs.Rocket, c + new Vector3(0, 20, -100), Quaternion.LookRotation(new Vector3(0, -20, 95))).GetComponent<Rocket>();
		rocket.self = player;
		rocket.strength = 100 * player.bStrength;
		rocket.GetComponent<Rigidbody>().velocity = 100 * rocket.transform.forward;
		// The torpedo covers 80 m at 30 m/s in about 2.7 s. After 1 s it must be running in the
		// water, and the test then waits 10 s more for the hit.
		Torpedo torpedo = Object.Instantiate(Prefabs.Torpedo, c + new Vector3(200, 3, -80), Quaternion.identity).GetComponent<Torpedo>();
		torpedo.self = player;
		torpedo.strength = 500 * player.bStrength;
		torpedo.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 30);
		Engine.Frames(60);
		Assert.False(rocket);
		Assert.Equal(5000 - 100 * player.bStrength, boat.blood);
		Assert.True(torpedo.inWater && torpedo.shadow.GetComponent<MeshRenderer>().enabled, "the torpedo runs in the water");
		Engine.Frames(600);
		Assert.False(torpedo);
		Assert.Equal(5000 - 500 * player.bStrength, ship.blood);
	}
}
