/*
 * Builds the whole game world in code and registers it with Engine; Program calls Register once,
 * before the first Engine.Load. Input axes, sound clips under "Audio/SFX/" and prefabs under
 * "Prefabs/" are stored at once. Each scene is stored as an action that Engine.Load runs after
 * destroying the previous scene's objects. Every GameObject joins Engine.objects as it is
 * constructed, so objects made inside an action form the new scene, while those handed to AddAsset
 * are taken back out and survive later loads. Small helpers place colliders, sprites and UI
 * rectangles, and Level, Crate and Enemy assemble the parts the levels share.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

// The host's part that Unity's scene and prefab files play: builds each scene in code with the
// objects, components and settings that the scripts look up, and registers prefabs, sounds,
// animation events and input axes.
public static class Scenes
{
	public static void Register()
	{
		// Holding one key gives 1 or -1 through Input.GetAxis, and holding both gives 0. The
		// one-key axes below have None as their negative, which Program never lets be held, so
		// they read only 0 or 1.
		Engine.AddAxis("Horizontal", KeyCode.RightArrow, KeyCode.LeftArrow);
		Engine.AddAxis("Vertical", KeyCode.UpArrow, KeyCode.DownArrow);
		Engine.AddAxis("Jump", KeyCode.Z);
		Engine.AddAxis("Focus", KeyCode.X);
		Engine.AddAxis("Restart", KeyCode.R);

		// The clip is named without the folder, so the sound log printed by Program shows bare
		// names such as jump.
		foreach (string sound in new[] { "footstep", "focus", "jump", "swap", "fanfare", "break", "explosion", "hit", "steam", "laser", "dash", "confirm" })
		{
			Engine.AddAsset("Audio/SFX/" + sound, new AudioClip { name = sound });
		}
		// These are built before any scene exists. The prefabs leave Engine.objects through
		// AddAsset, so no Load destroys them and Print never lists them.
		RegisterPrefabs();

		Engine.AddScene("Intro", () =>
		{
			Make("IntroController").AddComponent<IntroController>();
			Fade(0);
			Camera();
		});
		Engine.AddScene("TitleScene", () =>
		{
			Make("TitleController").AddComponent<TitleController>();
			Transform panel = Ui("TextPanel", 0, 0, 640, 360).transform;
			// Three labels, Level1 to Level3, sit under the panel at x 120, 320 and 520.
			for (int i = 0; i < 3; i++) Ui("Level" + (i + 1), 120 + i * 200, -80, 160, 30, panel).AddComponent<Text>();
			// The selector starts 24 units below the first label, at the same x.
			Ui("Selector", 120, -104, 40, 4).AddComponent<Image>();
			Fade(0);
			Camera().AddComponent<AudioSource>();
		});
		Engine.AddScene("GameOver", () =>
		{
			Make("GameOverController").AddComponent<GameOverController>();
			Ui("GameOverText", 0, 0, 320, 60).AddComponent<Text>();
			Fade(1);
			Camera();
		});
		Engine.AddScene("Level1", () =>
		{
			Level(60);
			Crate(3);
			// A height of 1.5 gives a box centred at y 0.75, so its bottom meets the top of the
			// ground at y 0.
			GameObject dashEnemy = Enemy<DashEnemy>(20, 1.5f, RigidbodyType2D.Dynamic);
			dashEnemy.AddComponent<AudioSource>().clip = new AudioClip { name = "motor" };
			dashEnemy.GetComponent<Rigidbody2D>().drag = 5;
			// The events fall 0.2, 0.5 and 0.8 s into the 1 s clip, roughly 10, 25 and 40 frames
			// of 0.02 s after the trigger. Each one is sent in the frame whose time span holds it.
			dashEnemy.GetComponent<Animator>().AddClip("Attack", 1, false, (0.2f, "Dash"), (0.5f, "DisableHitbox"), (0.8f, "EndDash"));
			// A trigger child at the enemy's origin, so it moves with the enemy; its source field
			// points back at the enemy.
			GameObject hitbox = Make("Hitbox", 0, 0, dashEnemy.transform);
			Box(hitbox, 1.6f, 1.2f, true);
			Hitbox dashHitbox = hitbox.AddComponent<Hitbox>();
			dashHitbox.source = dashEnemy;
			dashHitbox.damage = 10;
			dashHitbox.shakeOnDamage = 0.3f;
			GameObject block = Solid("BreakableBlock", 12, 3, 1, 1);
			block.AddComponent<BreakableBlock>().brokenSprite = new Sprite { name = "broken" };
			GameObject dripper = Make("DropletSpawner", 30, 8);
			dripper.AddComponent<DropletSpawner>();
			dripper.AddComponent<Pausable>();
			GameObject gear = Make("Gear", 40, 4);
			Sprite(gear);
			AutoRotate rotate = gear.AddComponent<AutoRotate>();
			rotate.minRotSpeed = 30;
			rotate.maxRotSpeed = 90;
		});
		Engine.AddScene("Level2", () =>
		{
			Level(60);
			Crate(3);
			GameObject laserEnemy = Enemy<LaserEnemy>(20, 1.5f, RigidbodyType2D.Dynamic);
			laserEnemy.GetComponent<Animator>().AddClip("Attack", 1.2f, false, (0.5f, "Fire"), (1, "ResetAim"));
			Sprite(Make("Aim", 0, 0, laserEnemy.transform));
			GameObject steam = Make("SteamSpawner", 28, 0);
			steam.AddComponent<SteamSpawner>();
			steam.AddComponent<Pausable>();
			Animator missileAnimator = Enemy<MissileEnemy>(36, 1, RigidbodyType2D.Dynamic).GetComponent<Animator>();
			missileAnimator.AddClip("Fire", 0.5f, false, (0.3f, "Fire"));
			// An event at time 0 fires on the first Advance after the clip starts, because the
			// check includes the start of the span.
			missileAnimator.AddClip("FacingRight", 0.1f, false, (0, "Flip"));
		});
		Engine.AddScene("Level3", () =>
		{
			Level(60);
			Crate(3);
			// The optional y lifts the turret: with height 1 and y 3, its box spans y 3 to 4,
			// above the ground, and its static body holds it there.
			MissileTurret missileTurret = Enemy<MissileTurret>(20, 1, RigidbodyType2D.Static, 3).GetComponent<MissileTurret>();
			missileTurret.fireRate = 3;
			missileTurret.attackRange = 8;
			MortarTurret mortarTurret = Enemy<MortarTurret>(36, 1, RigidbodyType2D.Static, 3).GetComponent<MortarTurret>();
			mortarTurret.fireRate = 2.5f;
			mortarTurret.firePower = 8;
			mortarTurret.attackRange = 10;
		});
	}

	static void RegisterPrefabs()
	{
		GameObject particle = Prefab("Particle", 1, 0);
		particle.AddComponent<DestroyAfterSeconds>().SetMinMaxSecs(0.3f, 0.8f);

		GameObject debris = Prefab("Debris", 1, 0);
		Box(debris, 0.1f, 0.2f, true);
		debris.AddComponent<DestroyOnCollision>();
		DestroyOnOutOfBounds bounds = debris.AddComponent<DestroyOnOutOfBounds>();
		bounds.destroyOnYLessThan = true;
		bounds.yLessThan = -20;

		// Built with Ui rather than Prefab, so it has no body. It is made inactive before being
		// stored, and since Clone copies activeSelf, every copy starts hidden.
		GameObject healthBar = Ui("EnemyHealthBar", 0, 0, 40, 3);
		healthBar.AddComponent<Image>();
		Ui("Bar", 0, 0, 40, 3, healthBar.transform).AddComponent<Image>();
		healthBar.SetActive(false); // Shown by Enemy.Update
		Engine.AddAsset("Prefabs/EnemyHealthBar", healthBar);

		// Gravity -1 takes the animation path: a 0.6 s clip that sends DoDestroy to the object's
		// behaviours at 0.5 s.
		GameObject explosion = Prefab("Explosion", -1, 0.6f, (0.5f, "DoDestroy"));
		explosion.AddComponent<Explosion>();

		GameObject hit = Prefab("Hit", -1, 0.4f, (0.3f, "DoDestroy"));
		hit.AddComponent<HitEffect>();

		GameObject laserBeam = Prefab("LaserBeam", -1, 0.5f, (0.4f, "SelfDestruct"));
		Box(laserBeam, 1.6f, 0.4f, true);
		Hitbox beamHitbox = laserBeam.AddComponent<Hitbox>();
		beamHitbox.damage = 5;
		beamHitbox.shakeOnDamage = 0.1f;
		laserBeam.AddComponent<LaserBeam>();
		// The Glow child leaves the scene with its parent in AddAsset and is copied along with it
		// by Instantiate.
		Sprite(Make("Glow", 0, 0, laserBeam.transform));

		GameObject missile = Prefab("Missile", 0, 0);
		missile.GetComponent<Rigidbody2D>().drag = 5;
		Box(missile, 0.4f, 0.2f, true);
		Missile missileHitbox = missile.AddComponent<Missile>();
		missileHitbox.damage = 5;
		missileHitbox.shakeOnDamage = 0.2f;
		DestroyOnOutOfBounds missileBounds = missile.AddComponent<DestroyOnOutOfBounds>();
		missileBounds.destroyOnYLessThan = missileBounds.destroyOnYGreaterThan = true;
		missileBounds.yLessThan = -20;
		missileBounds.yGreaterThan = 40;

		GameObject bomb = Prefab("Bomb", 1, 0);
		Box(bomb, 0.4f, 0.4f, true);
		Projectile bombHitbox = bomb.AddComponent<Projectile>();
		bombHitbox.damage = 5;
		bombHitbox.shakeOnDamage = 0.2f;
		bomb.AddComponent<DestroyOnCollision>();

		GameObject steam = Prefab("SteamParticle", 0, 0);
		steam.GetComponent<Rigidbody2D>().drag = 1;
		steam.AddComponent<DestroyAfterSeconds>().SetMinMaxSecs(1, 1.5f);

		// Each prefab is stored under "Prefabs/" plus the object's name, for example
		// "Prefabs/Missile".
		foreach (GameObject prefab in new[] { particle, debris, explosion, hit, laserBeam, missile, bomb, steam })
		{
			Engine.AddAsset("Prefabs/" + prefab.name, prefab);
		}
	}

	// A sprite with a body (gravity 0 or more) and Pausable, or, with gravity -1, an animation that
	// ends in the given event
	static GameObject Prefab(string name, float gravity, float length, params (float, string)[] events)
	{
		GameObject prefab = Make(name);
		Sprite(prefab);
		if (gravity < 0)
		{
			// The parameter "" makes the clip start when Engine first wakes the Animator, so the
			// effect plays once from its creation.
			prefab.AddComponent<Animator>().AddClip("", length, false, events);
			return prefab;
		}
		// Gravity 0 gives a body that does not fall, as for the missile and steam prefabs.
		prefab.AddComponent<Rigidbody2D>().gravityScale = gravity;
		prefab.AddComponent<Pausable>();
		return prefab;
	}

	// The rig every level has: player, HUD, camera, backgrounds, ground and goal
	static void Level(float length)
	{
		// Standing at y 0.8 with a box 1.6 high puts the player's feet on the ground's top at y 0.
		GameObject player = Make("Player", 0, 0.8f);
		player.AddComponent<Rigidbody2D>().gravityScale = 4;
		Box(player, 0.8f, 1.6f);
		Sprite(player).sortingLayerName = "Player";
		Animator animator = player.AddComponent<Animator>();
		animator.AddClip("Damage", 0.5f, false, (0.4f, "SetControllable"));
		// The clip loops every 0.3 s only while the IsMoving bool is true, giving a PlayFootstep
		// event about every 15 frames of 0.02 s.
		animator.AddClip("IsMoving", 0.3f, true, (0.15f, "PlayFootstep"));
		player.AddComponent<AudioSource>();
		player.AddComponent<Player>();
		GameObject swapRange = Make("SwapRange", 0, 0, player.transform);
		Box(swapRange, 8, 8, true);
		// Alpha 0 keeps these sprites out of Print's list, which shows only sprites with alpha
		// above 0.
		Sprite(swapRange, 0);
		swapRange.AddComponent<AudioSource>().clip = new AudioClip { name = "clock" };
		Sprite(Make("SwapBG", 0, 0, swapRange.transform), 0);
		Sprite(Make("SwapHand", 0, 0, swapRange.transform), 0);
		// SwapCursor is a root object, so it does not follow the player.
		Sprite(Make("SwapCursor"), 0);

		Ui("HealthBar", -220, 160, 200, 8).AddComponent<Image>();
		Ui("FocusBar", -270, 148, 100, 8).AddComponent<Image>();
		Ui("LevelClear", 0, 360, 640, 80).AddComponent<Text>();
		Ui("EnemyHealthBars", 0, 0, 640, 360);
		Fade(0);

		GameObject camera = Camera();
		camera.transform.position = new Vector3(0, 2.3f, -1);
		camera.AddComponent<AudioSource>();
		Make("AudioSource", 0, 0, camera.transform).AddComponent<AudioSource>();
		GeneralCamera generalCamera = camera.AddComponent<GeneralCamera>();
		generalCamera.lockX = generalCamera.lockY = true;
		// maxX equals the ground's right end, so for length 60 it is x 60, where the goal begins.
		generalCamera.maxX = length;
		generalCamera.minY = 1;
		generalCamera.maxY = 8;
		// audioMixerGroup is not public, so it is set through reflection. GetField gives null if
		// no instance field of that name exists, and SetValue then throws.
		typeof(GeneralCamera).GetField("audioMixerGroup", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(generalCamera, new AudioMixerGroup { name = "Slowed" });

		foreach (string holder in new[] { "BGBHolder", "BGMHolder", "BGFHolder", "BGWHolder" }) Sprite(Make(holder));

		// The ground runs from x -10 to the level's length. For 60 it is 70 wide, centred at 25,
		// with its top at y 0; the goal continues it from 60 to 65.
		Solid("Ground", length / 2 - 5, -0.5f, length + 10, 1).tag = "Terrain";
		Solid("Goal", length + 2.5f, -0.5f, 5, 1).tag = "Terrain";
	}

	static void Crate(float x)
	{
		// A 1 by 1 crate centred at y 2.5 spans y 2 to 3 and is held in the air by its static
		// body.
		GameObject crate = Solid("Crate", x, 2.5f, 1, 1);
		crate.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
		crate.AddComponent<Swappable>();
		crate.AddComponent<Pausable>();
		crate.AddComponent<DynamicOnSwap>();
	}

	// An enemy standing at that height, with its Animator
	static GameObject Enemy<T>(float x, float height, RigidbodyType2D bodyType, float y = 0) where T : Enemy
	{
		// The object is named after the type, for example DashEnemy, and y is the height of the
		// enemy's bottom.
		GameObject enemy = Solid(typeof(T).Name, x, y + height / 2, 1, height);
		enemy.AddComponent<Rigidbody2D>().bodyType = bodyType;
		enemy.AddComponent<Animator>();
		enemy.AddComponent<Swappable>();
		enemy.AddComponent<Pausable>();
		enemy.AddComponent<T>();
		return enemy;
	}

	static GameObject Solid(string name, float x, float y, float width, float height)
	{
		GameObject solid = Make(name, x, y);
		Box(solid, width, height);
		Sprite(solid);
		return solid;
	}

	static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
	{
		var made = new GameObject(name);
		// The parent is set first, then localPosition, so x and y are relative to the parent;
		// SetParent keeps the local position.
		made.transform.SetParent(parent);
		made.transform.localPosition = new Vector3(x, y);
		return made;
	}

	static void Box(GameObject owner, float width, float height, bool trigger = false)
	{
		BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
	}

	static SpriteRenderer Sprite(GameObject owner, float alpha = 1)
	{
		SpriteRenderer renderer = owner.AddComponent<SpriteRenderer>();
		renderer.sprite = new Sprite { name = owner.name };
		renderer.color = new Color(1, 1, 1, alpha);
		return renderer;
	}

	static GameObject Ui(string name, float x, float y, float width, float height, Transform parent = null)
	{
		GameObject element = Make(name, 0, 0, parent);
		// The RectTransform replaces the Transform and keeps its parent, so the UI position goes
		// into anchoredPosition instead.
		RectTransform rect = element.AddComponent<RectTransform>();
		rect.anchoredPosition = new Vector2(x, y);
		rect.sizeDelta = new Vector2(width, height);
		return element;
	}

	/// <summary>
	/// A full-screen opaque rectangle: white 0 gives black and 1 gives white, as in GameOver.
	/// </summary>
	static void Fade(float white) => Ui("Fade", 0, 0, 640, 360).AddComponent<Image>().color = new Color(white, white, white, 1);

	static GameObject Camera()
	{
		GameObject camera = Make("Main Camera");
		// Camera.main finds the first active object with an enabled Camera, whatever its name, and
		// Print needs one in every scene.
		camera.AddComponent<Camera>();
		return camera;
	}
}
