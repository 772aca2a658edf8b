// One small mission per game mode, registered as Resources "Missions/<name>" under every name of GameControl.mapStrings.
using System;
using UnityEngine;
using static Build;

/// <summary>
/// Builds mission objects and registers each under "Missions/&lt;name&gt;" for the names of its
/// mode. Campaign and training missions are built per secondary weapon and shared by every name
/// using that weapon. One free flight mission and one survival mission each serve all six names of
/// their mode. Each mission starts from Root, gets objectives from Start and Obj, and passes
/// through Asset before Add registers it.
/// </summary>
public static class Missions
{
	// mapStrings: campaigns 0-2 by mission, [3] free flight maps (game mode 20), [4] survival maps (10), [5] the touch-control training.
	public static readonly string[][] Names =
	{
		Many(10, i => "Training" + (i + 1)),
		Many(20, i => "CampaignA" + (i + 1)),
		Many(20, i => "CampaignB" + (i + 1)),
		Many(6, i => "FreeFlight" + (i + 1)),
		Many(6, i => "Survival" + (i + 1)),
		new[] { "TrainingTouch1", "TrainingTouch2" },
	};

	// The mission text files (Texts/Missions/<file>): GameText.missionLangs[0] lists them for FindText.
	public static readonly string[] TextFiles = { "Campaign", "Survival", "FreeFlight" };

	/// <summary>
	/// 0 is Campaign, 1 Survival, 2 FreeFlight, matching the text argument each builder passes to
	/// Root.
	/// </summary>
	public static TextAsset Text(int i) => (TextAsset)Resources.Load("Texts/Missions/" + TextFiles[i]);

	public static void Register()
	{
		// Mission weapons are read from GameData, so its data must exist before the loops read
		// campaignData.
		if (GameData.campaignData == null) GameData.Init();
		// One cached mission per secondary weapon, indices 0 to 5; Weapon builds it on first use.
		var byWeapon = new GameObject[6];
		for (int c = 0; c < 3; c++)
			for (int m = 0; m < Names[c].Length; m++)
				Add(Names[c][m], Weapon(byWeapon, GameData.campaignData[c].missionData[m].sec_weapon));
		// The two touch-control trainings reuse the weapons of the first two training missions.
		Add(Names[5][0], Weapon(byWeapon, GameData.campaignData[0].missionData[0].sec_weapon));
		Add(Names[5][1], Weapon(byWeapon, GameData.campaignData[0].missionData[1].sec_weapon));
		GameObject free = FreeFlight(), survival = Survival();
		foreach (string n in Names[3]) Add(n, free);
		foreach (string n in Names[4]) Add(n, survival);
	}

	static void Add(string name, GameObject mission) => Resources.Register("Missions/" + name, mission);

	static GameObject Weapon(GameObject[] made, int weapon) => made[weapon] ?? (made[weapon] = Campaign(weapon));

	// Start, radio messages, a waypoint ahead (below 4000 ft), an enemy plane to shoot down within 2 minutes, complete.
	static GameObject Campaign(int weapon)
	{
		Mission m = Root("MissionCampaign", 0, 0);
		m.sec_weapon = weapon;
		Transform wp = Part("Waypoint", m.transform, new Vector3(0, 1000, 1500));
		wp.tag = "WP";
		wp.gameObject.SetActive(false);
		Airplane enemy = Prefabs.Plane(1);
		enemy.transform.SetParent(m.transform, false);
		enemy.transform.localPosition = new Vector3(0, 1000, 2300);
		enemy.tag = "AirR";
		enemy.isAI = true;
		enemy.ai_state = 2;
		// The route lies 40000 straight ahead at the same height, scaled 50 along z.
		enemy.waypoint = new[] { Part("EnemyRoute", m.transform, new Vector3(0, 1000, 40000)) };
		enemy.waypoint[0].localScale = new Vector3(1, 1, 50);
		enemy.gameObject.SetActive(false);
		m.homeCam = Part("HomeCam", m.transform, new Vector3(300, 1050, 600));
		Transform[] foe = { enemy.transform };
		// The same one-plane array is both the objective's targets and its enemy; timeLimit 120
		// seconds gives the two minutes.
		Objective fight = Obj(1, 200, 1, null, 0, foe, foe);
		fight.timeLimit = 120;
		m.objectives = new[]
		{
			Start(m, 60),
			Obj(4, 100, 2),
			Obj(0, 200, 1, wp, 250, new[] { wp }, altitude: 4000),
			fight,
			Obj(101, 200, 0),
		};
		return Asset(m);
	}

	// Start, then the wave countdown and the wave fight, again and again (SurvivalWaves' table, eight spawn points).
	static GameObject Survival()
	{
		Mission m = Root("MissionSurvival", 10, 1);
		m.waveRepeat = 10;
		m.enemyTrans = Many(8, i =>
		{
			// Spawn points sit 45° apart on a circle of radius 1500 at height 1000. For i = 2, yaw
			// 90 gives position (1500, 1000, 0), turned to yaw 270 so the point faces the centre.
			Quaternion q = Quaternion.Euler(0, 45 * i, 0);
			Transform t = Part("Spawn" + i, m.transform, new Vector3(0, 1000, 0) + q * new Vector3(0, 0, 1500));
			t.rotation = q * Quaternion.Euler(0, 180, 0);
			t.localScale = new Vector3(1, 1, 60);
			return t;
		});
		SurvivalWaves waves = m.gameObject.AddComponent<SurvivalWaves>();
		waves.mission = m;
		// mission must be set before Start, which is called directly here while the mission is
		// being built.
		waves.Start();
		m.objectives = new[] { Start(m, 60), Obj(7, 150, 0), Obj(6, 150, 0) };
		return Asset(m);
	}

	// Start, then free flight inside the map's bounds.
	static GameObject FreeFlight()
	{
		Mission m = Root("MissionFreeFlight", 20, 2);
		m.sec_weapon = 4;
		BoxCollider bound = Go<BoxCollider>("Bound", m.transform);
		bound.tag = "Bound";
		bound.transform.localPosition = new Vector3(0, 1000, 0);
		// Centred at height 1000, the box spans y -2000 to 4000 and ±8000 in x and z.
		bound.size = new Vector3(16000, 6000, 16000);
		bound.isTrigger = true;
		m.objectives = new[] { Start(m, 60), Obj(8, 200, 0) };
		return Asset(m);
	}

	static Mission Root(string name, int mode, int text)
	{
		Mission m = Go<Mission>(name);
		m.gameMode = mode;
		m.texts = Text(text);
		// Empty arrays, not null, in the list fields the builders don't fill.
		m.textarr = new string[0];
		m.survivalWaves = new SurvivalWave[0];
		m.enemyTrans = new Transform[0];
		m.criticals = new Target[0];
		return m;
	}

	// The first objective: the player placed at 1000 m, flying at 90 m/s, gear up.
	static Objective Start(Mission m, int countdown)
	{
		Objective o = Obj(100, countdown, 0);
		// The player starts 1000 up at the mission's origin with velocity 90 along +z, replacing
		// the zero vector Obj set.
		o.initTrans = Part("Start", m.transform, new Vector3(0, 1000, 0));
		o.initVel = new Vector3(0, 0, 90);
		o.throttle = 0.8f;
		o.gearState = 1;
		return o;
	}

	static Objective Obj(int type, int countdown, int msgs, Transform waypoint = null, float radius = 0,
		Transform[] targets = null, Transform[] enemy = null, float altitude = 0)
	{
		return new Objective
		{
			type = type, countdown = countdown, msgs = Many(msgs, i => ""), texts = "",
			waypoint = waypoint, radius = radius, initVel = new Vector3(0, altitude, 0),
			targets = targets ?? new Transform[0], enemy = enemy ?? new Transform[0], friendly = new Transform[0],
		};
	}

	static GameObject Asset(Mission m)
	{
		Engine.MakePrefab(m.gameObject);
		return m.gameObject;
	}
}
