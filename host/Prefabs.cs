// The assets the scripts instantiate: 14 planes (13 the Xwing), bullet, bomb, rocket, torpedo, skies, HUD and radar markers, effect placeholders.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Prefabs
{
	/// <summary>
	/// Plane builds an Xwing component instead of an Airplane for this id, so Planes[13] is the
	/// Xwing.
	/// </summary>
	public const int XwingID = 13;
	public static Airplane[] Planes;
	public static Bullet Bullet;
	public static GameObject Bomb, Rocket, Torpedo, Explosion, Splash;
	public static Sky[] Skies;
	public static Transform HudTarget, RadarTarget;

	public static void Create()
	{
		// The effects come first because every weapon below, and each plane, keeps a reference to
		// them. The planes are made last for the same reason: Plane copies Bullet, Bomb, Rocket
		// and Torpedo, which would still be null earlier.
		Explosion = Asset(Go("Explosion"));
		Splash = Asset(Go("WaterSplash"));

		Bullet = Go<Bullet>("Bullet");
		Body(Bullet.gameObject, false);
		Bullet.explosion = Explosion;
		Bullet.waterSplash = Splash;
		Asset(Bullet.gameObject);

		Bomb b = Go<Bomb>("Bomb");
		Body(b.gameObject, true);
		// This trigger sphere has radius 1, starts disabled and is reached through Bcollider. The
		// rocket's below has radius 10 and is also off, while the torpedo's has radius 0.5, starts
		// on and is kept in no field.
		b.Bcollider = Sphere(b.gameObject, 1, false);
		b.explosion = Explosion;
		b.waterSplash = Splash;
		Bomb = Asset(b.gameObject);

		Rocket r = Go<Rocket>("Rocket");
		Body(r.gameObject, true);
		r.Bcollider = Sphere(r.gameObject, 10, false);
		r.flare = Go("Flare", r.transform).transform;
		r.addForce = new Vector3(0, 0, 2);
		r.explosion = Explosion;
		r.waterSplash = Splash;
		Rocket = Asset(r.gameObject);

		Torpedo t = Go<Torpedo>("Torpedo");
		Body(t.gameObject, true);
		Sphere(t.gameObject, 0.5f, true);
		t.shadow = Go("Trace", t.transform).transform;
		// The trace child carries a MeshRenderer that starts switched off.
		t.shadow.gameObject.AddComponent<MeshRenderer>().enabled = false;
		t.addForce = new Vector3(0, 0, 0.5f);
		t.explosion = Explosion;
		t.splash = Splash;
		Torpedo = Asset(t.gameObject);

		Skies = Many(3, i =>
		{
			Sky s = Go<Sky>("Sky" + i);
			// Sky0, Sky1 and Sky2 get fog densities 0.0001, 0.0002 and 0.0003.
			s.fogDensity = 0.0001f * (i + 1);
			Asset(s.gameObject);
			return s;
		});

		Image hud = Ui<Image>("HudTarget");
		Ui<Image>("Damage", hud.transform);
		Ui<Image>("Health", hud.transform);
		Ui<Image>("Lead", hud.transform);
		// Only the root is marked, but Engine.IsAsset walks up the parents, so the three child
		// images count as assets too.
		HudTarget = Asset(hud.gameObject).transform;
		RadarTarget = Asset(Ui<Image>("RadarTarget").gameObject).transform;

		Planes = Many(14, i =>
		{
			Airplane a = Plane(i);
			Asset(a.gameObject);
			return a;
		});
	}

	// A plane of that id, not yet an asset (missions put one inside their own prefab).
	public static Airplane Plane(int id)
	{
		GameObject go = Go("Plane" + id);
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.useGravity = false;
		rb.drag = 0.006f;
		Airplane a = id == XwingID ? go.AddComponent<Xwing>() : go.AddComponent<Airplane>();
		a.anim = go.AddComponent<Animation>();
		a.AroneL = Part("AroneL", go.transform, new Vector3(-3, 0, -1));
		a.AroneR = Part("AroneR", go.transform, new Vector3(3, 0, -1));
		a.Rudder = Part("Rudder", go.transform, new Vector3(0, 1, -4));
		a.Vator = Part("Vator", go.transform, new Vector3(0, 0, -4));
		a.Gun = new[] { Part("Gun0", go.transform, new Vector3(-1.5f, 0, 3)), Part("Gun1", go.transform, new Vector3(1.5f, 0, 3)) };
		a.gunCount = new[] { 0, 2 };
		a.shadow = Part("Shadow", go.transform, Vector3.zero);
		// These are three mesh colliders on layer 2, and only Collision0 starts enabled.
		a.collisions = Many(3, i =>
		{
			MeshCollider c = Go<MeshCollider>("Collision" + i, go.transform);
			c.gameObject.layer = 2;
			c.enabled = i == 0;
			return c;
		});
		BoxCollider hit = Go<BoxCollider>("Hit", go.transform);
		hit.size = new Vector3(10, 2, 8);
		hit.isTrigger = true;
		// The lambda ignores i, so all four specs are equal: id 13 gives 0.3 + 0.39 = 0.69 each,
		// and EPitch 0.6 + 0.65 = 1.25.
		a.spec = Many(4, i => 0.3f + 0.03f * id);
		a.EPitch = 0.6f + 0.05f * id;
		a.bullet = Bullet;
		a.bomb = Bomb;
		a.rocket = Rocket;
		a.torpedo = Torpedo;
		a.bigExp = Explosion;
		a.splash = Splash;
		return a;
	}

	static void Body(GameObject go, bool gravity)
	{
		go.AddComponent<Rigidbody>().useGravity = gravity;
	}

	static SphereCollider Sphere(GameObject go, float radius, bool on)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = true;
		c.enabled = on;
		return c;
	}

	/// <summary>
	/// Marking an object as a prefab keeps it out of SceneObjects, waking and Find, and LoadScene
	/// does not destroy it.
	/// </summary>
	static GameObject Asset(GameObject go)
	{
		Engine.MakePrefab(go);
		return go;
	}
}
