// The level scene, shared by the build indices 6–14. The hero starts at x 0 on a ground whose top
// is y 0: the enemies lie to the left (x -6 to -36), and to the right the pickups, the checkpoints,
// the platforms over the water pit and the level end (x 3 to 40). The HUD and the panels are on
// the GUI layer, seen by their own camera, with their colliders in front of the world (z -5).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds each level scene in code, with Level as the entry point and the same layout whatever
	/// the index. Level first calls Hud and Panels for the GUI layer and Hero for an inactive
	/// player template. It then adds the cameras, controllers, ground and checkpoints, calls
	/// Enemies and Pickups, and finishes with the platforms and triggers. Block, Trigger, Enemy,
	/// Anchored and the button makers stack the shared Obj, Quad and Sprite helpers into colliders,
	/// tagged triggers and configured components. Prefabs, run from the build step, registers a
	/// one-shot effect as a resource. The layer number gui (8) is shared: the GUI camera sees only
	/// that layer, while the main camera and the blur masks leave it out.
	/// </summary>
	const int gui = 8;

	// The resource "Prefabs/SFX/SFX_Boom1", kept by the host: a clip that plays once and removes itself.
	static void Prefabs()
	{
		// Kept inactive and exempt from scene unloading, so the object registered as a resource
		// below exists in every later scene without showing in any.
		GameObject boom = new GameObject("SFX_Boom1");
		boom.SetActive(false);
		Object.DontDestroyOnLoad(boom);
		boom.AddComponent<SFX_Animated_Particle>();
		// Boom has 4 frames at 16 fps and plays once, 0.25 s in all.
		Animated("sfx_boom", boom.transform, 0, 0, Clip("Boom", 4, 16, true)).playAutomatically = true;
		Engine.AddResource("Prefabs/SFX/SFX_Boom1", boom);
	}

	#region level helpers
	/// <summary>
	/// Makes a 1 by 1 quad and gives it a box collider of width by height, 4 deep along z; the quad
	/// keeps its unit scale, so only the collider takes the size. For example Block(..., -9.5,
	/// -1.5, 61, 3) covers x -40 to 21 and y -3 to 0.
	/// </summary>
	static GameObject Block(string name, Transform parent, float x, float y, float width, float height, string tag = "Untagged", bool trigger = false)
	{
		GameObject go = Quad(name, parent, x, y, 1, 1).gameObject;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 4);
		box.isTrigger = trigger;
		go.tag = tag;
		return go;
	}

	/// <summary>
	/// An empty object, not a quad, so nothing is drawn: a trigger box of the given size tagged
	/// Other, returned as its BTrigger so the caller can assign it to another component's trigger
	/// field.
	/// </summary>
	static BTrigger Trigger(string name, Transform parent, float x, float y, float width, float height)
	{
		GameObject go = Obj(name, parent, x, y);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 4);
		box.isTrigger = true;
		go.tag = "Other";
		return go.AddComponent<BTrigger>();
	}

	/// <summary>
	/// heavy and instant default to false, so Damage(1) is value 1 with neither flag set.
	/// </summary>
	static CDamageEvent Damage(int value, bool heavy = false, bool instant = false)
	{
		return new CDamageEvent { damageVal = value, bHeavy = heavy, bInsantKill = instant };
	}

	/// <summary>
	/// Shared shell for the EnemyBase types: a top-level 0.8 square trigger box tagged Enemy, a
	/// Rigidbody and an AudioSource, then T with a fresh motor, an attack slot at local x 0.5,
	/// damage 1 for both contact attack and stomp, a small ptero quad 1 above, and one hit clip and
	/// one death clip named after the enemy. Callers then override what differs, such as the attack
	/// damage or the slot.
	/// </summary>
	static T Enemy<T>(string name, float x, float y) where T : EnemyBase
	{
		GameObject go = Block(name, null, x, y, 0.8f, 0.8f, "Enemy", true);
		go.AddComponent<Rigidbody>();
		go.AddComponent<AudioSource>();
		T enemy = go.AddComponent<T>();
		enemy.motor = new EnemyBase.MovementMotor();
		enemy.attack = new EnemyBase.CAttackData { attackSlot = Obj(name + "_attack_slot", go.transform, 0.5f, 0).transform, damage = Damage(1) };
		enemy.stompDam = Damage(1);
		enemy.ptero = Quad(name + "_ptero", go.transform, 0, 1, 0.6f, 0.4f);
		enemy.clips_CollisionDamage = Sounds(name + "_hit");
		enemy.clips_Death = Sounds(name + "_death");
		return enemy;
	}

	/// <summary>
	/// A 1.6 by 0.8 button for the pause or end panel; its sprite and zone are named sprite_ and
	/// touch_zone_ followed by the name.
	/// </summary>
	static TouchZone PanelButton(string name, Transform panel, float x, float y, out tk2dSprite sprite)
	{
		return Button("sprite_" + name, "touch_zone_" + name, panel, x, y, 1.6f, 0.8f, out sprite);
	}

	/// <summary>
	/// GUIAnchor and T go on one new object at the parent's origin, so T sits on the object the
	/// anchor is configured for; x and y go into percentageOffset unchanged, for example 10, 20 for
	/// the second HUD text.
	/// </summary>
	static T Anchored<T>(string name, Transform parent, GUIAnchor.EAnchorPosition corner, float x, float y) where T : Component
	{
		GameObject go = Obj(name, parent, 0, 0);
		GUIAnchor anchor = go.AddComponent<GUIAnchor>();
		anchor.anchorPosition = corner;
		anchor.percentageOffset = new Vector2(x, y);
		return go.AddComponent<T>();
	}
	#endregion

	static void Level(int index)
	{
		// The GUI camera, HUD and panels are built first; the hero comes back as an inactive
		// transform that is only stored, handed to the LevelController below rather than placed.
		Hud();
		Panels();
		Transform hero = Hero();

		// z -10 keeps the camera in front of the world objects, which sit near z 0.
		GameObject main = Obj("MainCamera", null, 0, 0, -10);
		main.tag = "MainCamera";
		Camera camera = main.AddComponent<Camera>();
		// ~(1 << 8) sets every bit except layer 8, so this camera draws everything but the GUI
		// layer, which the GUI camera draws alone.
		camera.cullingMask = ~(1 << gui);
		main.AddComponent<SmoothFollow>();
		main.AddComponent<OrtoFix>();
		MulitiplanarBlur blur = main.AddComponent<MulitiplanarBlur>();
		blur.shader = new Shader { name = "MultiplanarBlur" };
		blur.cameras = new List<Camera>();
		// Five plane cameras are children of the main camera, drawn before it at depth -1, and
		// each culls to layer 0 only (mask 1).
		for (int i = 0; i < 5; i++)
		{
			Camera planeCamera = Obj("PlaneCamera_" + i, main.transform, 0, 0).AddComponent<Camera>();
			planeCamera.depth = -1;
			planeCamera.cullingMask = 1;
			blur.cameras.Add(planeCamera);
		}
		// The default masks repeat the main camera's "all but GUI"; the fall-back masks are layer
		// 0 only, like the plane cameras.
		blur.cullingDefault = ~(1 << gui);
		blur.cullingFallBack = 1;
		BlurController blurController = main.AddComponent<BlurController>();
		blurController.multiplanarBlur = blur;
		blurController.mainCamera = camera;
		// Index 2 is the middle one of the five plane cameras.
		blurController.mainPlaneCamera = blur.cameras[2];
		blurController.cullingDefault = ~(1 << gui);
		blurController.cullingFallBack = 1;
		Obj("HideCursor", null, 0, 0).AddComponent<HideCursor>();

		Sounds();
		// time_Min is 120 for every level.
		Obj("ScoreController", null, 0, 0).AddComponent<ScoreController>().time_Min = 120;
		LevelController level = Obj("LevelController", null, 0, 0).AddComponent<LevelController>();
		// The index reaches the scene only through levelIndex.
		level.levelIndex = index;
		level.characterHeroPrefab = hero;

		// Every ground top is at y 0 (centre -1.5, height 3). The left slab spans x -40 to 21, the
		// middle one 25 to 27 and the right one 30 to 45, leaving gaps at 21–25 for the water and
		// 27–30 under the moving platform. The walls stand just outside, at -41 to -40 and 45 to
		// 46.
		Block("wall_left", null, -40.5f, 5, 1, 10, "Ground");
		Block("ground_left", null, -9.5f, -1.5f, 61, 3, "Ground");
		Block("ground_middle", null, 26, -1.5f, 2, 3, "Ground");
		Block("ground_right", null, 37.5f, -1.5f, 15, 3, "Ground");
		Block("wall_right", null, 45.5f, 5, 1, 10, "Ground");

		// Only the first checkpoint is the start position; all three get the same reset list
		// further down.
		CheckPointController start = Checkpoint("checkpoint_start", 0, true);
		CheckPointController second = Checkpoint("checkpoint_2", 14, false);
		CheckPointController third = Checkpoint("checkpoint_3", 33, false);

		Enemies();
		Pickups();

		// The falling platform hangs at y 2.5 (collider 2.35 to 2.65) over x 16 to 18, with a
		// kinematic Rigidbody so gravity doesn't move it on its own; its trigger is the 2 by 1 box
		// on the ground beneath it, y 0 to 1.
		BFall fall = Block("fall_platform", null, 17, 2.5f, 2, 0.3f, "Ground").AddComponent<BFall>();
		fall.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		fall.trigger = Trigger("fall_trigger", null, 17, 0.5f, 2, 1);

		// The water fills x 21 to 25 and y -3 to -0.5 and is tagged KillZone; its splash prefab is
		// a child quad kept inactive.
		GameObject water = Block("water", null, 23, -1.75f, 4, 2.5f, "KillZone");
		SFX_LiquidSplash splash = water.AddComponent<SFX_LiquidSplash>();
		splash.prefab = Quad("water_splash", water.transform, 0, 0, 1, 1).gameObject;
		splash.prefab.SetActive(false);
		// The shaking platform's top is at y 0 like the ground and covers x 21 to 24.5 over the
		// water. Its trigger sits just above, at local y 0.15 to 1.05, and shakeTime is 2.
		GameObject shake = Block("shake_platform", null, 22.75f, -0.15f, 3.5f, 0.3f, "Ground");
		shake.AddComponent<Rigidbody>();
		BShakeFall shakeFall = shake.AddComponent<BShakeFall>();
		shakeFall.shakeTime = 2;
		shakeFall.trigger = Trigger("shake_trigger", shake.transform, 0, 0.6f, 3.5f, 0.9f);
		// The same shaking platform transform goes into every checkpoint's reset list, once per
		// checkpoint.
		foreach (CheckPointController checkpoint in new[] { start, second, third })
			checkpoint.resetObjects.Add(shake.transform);
		// The rock starts at y 8 over the water's right end (x 24.75) and falls under gravity once
		// it has its Rigidbody. Block gave it the usual 4-deep box, so the size is reset to a 0.4
		// cube.
		GameObject rock = Block("falling_rock", null, 24.75f, 8, 0.4f, 0.4f);
		rock.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
		rock.AddComponent<Rigidbody>();
		rock.AddComponent<BDamage>().damage = Damage(1);
		rock.AddComponent<BSplash>();
		rock.AddComponent<Collision_Helper>();

		// The moving platform rests at y -0.15 (top at 0), bridging x 27 to 30. Its Move state
		// goes up 1 and back over length 4 and does not play automatically. BMovingPlatform is set
		// to react to its trigger, the box just above it.
		GameObject moving = Block("moving_platform", null, 28.5f, -0.15f, 3, 0.3f, "Ground");
		Animation move = moving.AddComponent<Animation>();
		move.states = new AnimationState[] { new AnimationState { name = "Move", length = 4, path = new Vector3[] { new Vector3(28.5f, -0.15f, 0), new Vector3(28.5f, 0.85f, 0), new Vector3(28.5f, -0.15f, 0) } } };
		move.playAutomatically = false;
		BMovingPlatform carrier = moving.AddComponent<BMovingPlatform>();
		carrier.bTriggerWhenEntered = true;
		carrier.trigger = Trigger("moving_trigger", moving.transform, 0, 0.65f, 3, 1);

		// A plain quad at (31, 2) with no collider. Its one-shot Swing state rises from y 2 to 3
		// over length 1, with animSpeed 2. Its trigger is a separate 1 by 1 box on the ground at x
		// 31, not a child of the quad.
		GameObject swing = Quad("animated_thing", null, 31, 2, 1, 1).gameObject;
		Animation swingAnimation = swing.AddComponent<Animation>();
		swingAnimation.states = new AnimationState[] { new AnimationState { name = "Swing", length = 1, wrapMode = WrapMode.Once, path = new Vector3[] { new Vector3(31, 2, 0), new Vector3(31, 3, 0) } } };
		swing.AddComponent<AnimationSpeed>().animSpeed = 2;
		swing.AddComponent<BAnimation>().trigger = Trigger("animation_trigger", null, 31, 0.5f, 1, 1);

		// An upward force of 15 inside a 1 by 4 trigger covering x 35.5 to 36.5 and y 0 to 4.
		Block("updraft", null, 36, 2, 1, 4, "Other", true).AddComponent<BPhysics>().force = new Vector3(0, 15, 0);
		// The end is a 1 by 10 trigger at x 40 covering y 0 to 10, so it spans any height up to 10
		// above the ground.
		level.levelEnd = Block("level_end", null, 40, 5, 1, 10, "Other", true).AddComponent<BTrigger>();

		// Puts the water's material in render queue 3001.
		RenderQueueSetter queues = Obj("RenderQueueSetter", null, 0, 0).AddComponent<RenderQueueSetter>();
		queues.queueGroups = new RenderQueueSetter.QueueGroup[] { new RenderQueueSetter.QueueGroup { name = "water", queue = 3001, materials = new Material[] { water.renderer.sharedMaterial, null } } };
	}

	/// <summary>
	/// A 1 by 2 trigger tagged Other at x, centred at y 1 so it stands on the ground from y 0 to 2,
	/// plus a flag child with a one-shot Activate clip and a looping InActive clip; its reset list
	/// starts empty. The start checkpoint is then moved down to y 0.5, so checkpoint_start spans y
	/// -0.5 to 1.5.
	/// </summary>
	static CheckPointController Checkpoint(string name, float x, bool start)
	{
		CheckPointController checkpoint = Block(name, null, x, 1, 1, 2, "Other", true).AddComponent<CheckPointController>();
		checkpoint.bStartPos = start;
		checkpoint.resetObjects = new List<Transform>();
		Animated(name + "_flag", checkpoint.transform, 0.3f, 0.5f, Clip("Activate", 4, 8, true), Clip("InActive", 2, 4, false));
		if (start)
			checkpoint.transform.position = new Vector3(x, 0.5f, 0);
		return checkpoint;
	}

	// The hero prefab: an inactive object that LevelController clones at the active checkpoint.
	static Transform Hero()
	{
		// Deactivated before any component is added, so none of them starts on this template
		// itself.
		GameObject hero = Obj("Hero", null, 0, 0);
		hero.SetActive(false);
		hero.tag = "Player";
		// A capsule of radius 0.3 and height 1 reaches 0.5 above and below the hero's origin; the
		// shadow blob below sits at that bottom, y -0.5.
		CharacterController character = hero.AddComponent<CharacterController>();
		character.radius = 0.3f;
		character.height = 1;
		// Ground states loop, while jumps, hits and attacks play once; each attack clip carries an
		// event on its fifth frame (index 4), Staff_Normal or Tail_Normal.
		tk2dAnimatedSprite sprite = Animated("hero_sprite", hero.transform, 0, 0,
			Clip("Idle", 4, 8, false), Clip("Walk", 6, 12, false), Clip("Run", 6, 16, false), Clip("Crouch", 2, 8, false), Clip("Crawl", 4, 8, false),
			Clip("Jump_Normal_Up", 2, 8, true), Clip("Jump_Run_Up", 2, 8, true), Clip("Jump_Normal_Down", 2, 8, true), Clip("Jump_Run_Down", 2, 8, true),
			Clip("Hit_LightDamage", 4, 8, true), Clip("Hit_Get", 3, 10, true), Clip("Hit_Fall", 4, 8, true), Clip("Hit_Wstawanie", 4, 10, true),
			Clip("Attack_Kij_Normalny", 8, 16, true, 4, "Staff_Normal"), Clip("Attack_Tail_Normal", 8, 16, true, 4, "Tail_Normal"));
		sprite.playAutomatically = true;
		// The motor comes after DinoController, which reads its one-frame commands first.
		DinoController dino = hero.AddComponent<DinoController>();
		// The static touch flag picks the motor: MotorTouch when set, MotorPlayerInput otherwise.
		if (touch)
			hero.AddComponent<MotorTouch>();
		else
			hero.AddComponent<MotorPlayerInput>();
		dino.movement = new DinoController.CMovementDetails();
		// The staff origin is 0.8 in front of the sprite and the tail origin 0.6 behind it, both
		// under the sprite transform; each attack deals Damage(1).
		dino.combat = new DinoController.CCombatDetails
		{
			attackStaffEvent = Damage(1),
			staffOrigin = new DinoController.CCombatDetails.CHitOrigins { origin = Obj("staff_origin", sprite.transform, 0.8f, 0).transform },
			attackTailEvent = Damage(1),
			tailOrigin = new DinoController.CCombatDetails.CHitOrigins { origin = Obj("tail_origin", sprite.transform, -0.6f, 0).transform },
		};
		// slaps gets two clips; each of the other lists gets one.
		dino.audioData = new DinoController.AudioData
		{
			staffAttacks = Sounds("staff_swing"),
			tailAttacks = Sounds("tail_swing"),
			slaps = Sounds("slap_1", "slap_2"),
			landings = Sounds("landing"),
		};
		// The shadow blob is a flat quad under the hero at y -0.5, with mask 1.
		dino.shadow = new DinoController.ShadowBlob { blob = Quad("shadow_blob", hero.transform, 0, -0.5f, 0.8f, 0.2f).transform, mask = 1 };
		return hero.transform;
	}

	static void Enemies()
	{
		// The enemies stand one every 6 units to the left of the start, from the bee at -6 to the
		// pumpkin at -36.
		EnemyBee bee = Enemy<EnemyBee>("bee", -6, 0.5f);
		bee.anim = Animated("bee_sprite", bee.transform, 0, 0, Clip("Bee_Fly", 4, 12, false), Clip("Bee_Attack", 4, 12, false), Clip("Bee_Dead", 4, 8, true));
		bee.anim.playAutomatically = true;
		bee.motor.anim = bee.gameObject.AddComponent<Animation>();
		// The bee's own Animation patrols it from x -6 to -4 and back over length 4, with gravity
		// turned off in its motor.
		bee.motor.anim.states = new AnimationState[] { new AnimationState { name = "Bee_Patrol", length = 4, path = new Vector3[] { new Vector3(-6, 0.5f, 0), new Vector3(-4, 0.5f, 0), new Vector3(-6, 0.5f, 0) } } };
		bee.motor.bGravityAffectable = false;

		EnemyEvilPlant plant = Enemy<EnemyEvilPlant>("evil_plant", -12, 0.5f);
		plant.anim = Animated("evil_plant_sprite", plant.transform, 0, 0, Clip("EvilPlant_Normal", 4, 8, false), Clip("EvilPlant_Bored", 4, 8, false),
			Clip("EvilPlant_Attack", 4, 8, false), Clip("EvilPlant_Mad", 4, 8, false), Clip("EvilPlant_SpecialAttack", 6, 12, true), Clip("EvilPlant_Dead", 4, 8, true));
		plant.anim.playAutomatically = true;
		// The plant has bTrackEnemy and bRightDirection set and a heavy attack; its bored and spit
		// sounds are set below.
		plant.bTrackEnemy = true;
		plant.bRightDirection = true;
		plant.attack.damage = Damage(1, true);
		plant.clip_Bored = Sound("plant_bored");
		plant.clips_Attack = Sounds("plant_spit");

		// The pajunk's object sits at y 2.5 while its collider and sprite are offset by -1.5, to y
		// 1. It can't be stomped and deals instant damage. Its attack slot is replaced by a 4 by 2
		// trigger zone at local y -2, world y 0.5.
		EnemyPajunk pajunk = Enemy<EnemyPajunk>("pajunk", -18, 2.5f);
		pajunk.GetComponent<BoxCollider>().center = new Vector3(0, -1.5f, 0);
		pajunk.anim = Animated("pajunk_sprite", pajunk.transform, 0, -1.5f, Clip("Pajunk_Dol", 6, 12, true, 5, "Down"), Clip("Pajunk_Gora", 6, 12, true, 5, "Up"),
			Clip("Pajunk_Idle", 4, 8, false), Clip("Pajunk_Atak", 4, 8, false), Clip("Pajunk_Dead", 4, 8, true));
		pajunk.bCanBeStomped = false;
		pajunk.attack.damage = Damage(1, false, true);
		pajunk.attack.attackSlot = Trigger("pajunk_zone", pajunk.transform, 0, -2, 4, 2).transform;
		pajunk.clip_Down = Sound("pajunk_down");
		pajunk.clip_Up = Sound("pajunk_up");

		// The fire demon is only a template. It is inactive, parked at y -50 with gravity off, and
		// handed to the fire dino through its Rigidbody as demonPrefab; its Enemy-tagged trigger
		// box comes with it.
		GameObject demon = Block("fire_demon", null, 0, -50, 0.5f, 0.5f, "Enemy", true);
		demon.SetActive(false);
		demon.AddComponent<Rigidbody>().useGravity = false;
		demon.AddComponent<AudioSource>();
		demon.AddComponent<tk2dAnimatedSprite>().clips = new tk2dSpriteAnimationClip[] { Clip("FireDemon_Fly", 4, 12, false), Clip("FireDemon_Splat", 4, 12, true) };
		EnemyFireDemon fireDemon = demon.AddComponent<EnemyFireDemon>();
		fireDemon.damage = Damage(1);
		fireDemon.nooooClip = Sound("demon_noooo");
		fireDemon.splashClip = Sound("demon_splash");
		fireDemon.crazyClip = Sound("demon_crazy");
		// The fire dino at x -24 has its smoke and fire position on its left side, at local x -0.8
		// and -1, and gets the demon template above.
		EnemyFiredino dino = Enemy<EnemyFiredino>("fire_dino", -24, 0.5f);
		dino.anim = Animated("fire_dino_sprite", dino.transform, 0, 0, Clip("FireDino_Idle", 4, 8, false), Clip("FireDino_Attack", 4, 8, false), Clip("FireDino_Dead", 4, 8, true));
		dino.anim.playAutomatically = true;
		dino.smokeAnim = Animated("fire_dino_smoke", dino.transform, -0.8f, 0.5f, Clip("FireDino_Dym", 4, 8, true));
		dino.firePos = Obj("fire_dino_fire_pos", dino.transform, -1, 0.5f).transform;
		dino.demonPrefab = demon.GetComponent<Rigidbody>();
		dino.attackClip = Sound("fire_dino_fire");
		dino.bRightDirection = true;

		// The ogre's rock is likewise an inactive template at y -50, dealing heavy damage 2 and
		// handed over through its Rigidbody.
		GameObject kamol = Block("ogre_rock", null, 0, -50, 0.4f, 0.4f);
		kamol.SetActive(false);
		kamol.AddComponent<Rigidbody>();
		kamol.AddComponent<BDamage>().damage = Damage(2, true);
		// The ogre is a bare object with no collider, unlike the other enemies. Its throw source
		// doesn't play on awake, and its Attack clip marks Throw on frame index 5 of 8.
		EnemyOgre ogre = Obj("ogre", null, -30, 0.75f).AddComponent<EnemyOgre>();
		AudioSource throwSource = ogre.gameObject.AddComponent<AudioSource>();
		throwSource.clip = Sound("ogre_throw");
		throwSource.playOnAwake = false;
		Animated("ogre_sprite", ogre.transform, 0, 0, Clip("Attack", 8, 12, true, 5, "Throw"));
		ogre.slot = Obj("ogre_slot", ogre.transform, -0.8f, 0.5f).transform;
		ogre.prefabKamol = kamol.GetComponent<Rigidbody>();
		ogre.bRightDirection = true;

		// The pumpkin is an Enemy-tagged trigger with neither a Rigidbody nor the fields the Enemy
		// helper sets.
		EnemyDynia pumpkin = Block("pumpkin", null, -36, 0.4f, 0.8f, 0.8f, "Enemy", true).AddComponent<EnemyDynia>();
		Animated("pumpkin_sprite", pumpkin.transform, 0, 0, Clip("Dynia_Jump", 4, 8, true));
	}

	static void Pickups()
	{
		// The collectable is a child of collectable_1 at (3, 0.5), with local position zero; its
		// Idle path goes from zero up 0.2 and back.
		Transform parent = Obj("collectable_1", null, 3, 0.5f).transform;
		GameObject collectable = Block("collectable", parent, 0, 0, 0.6f, 0.6f, "Other", true);
		collectable.AddComponent<AudioSource>();
		Animation idle = collectable.AddComponent<Animation>();
		idle.states = new AnimationState[] { new AnimationState { name = "Idle", path = new Vector3[] { Vector3.zero, new Vector3(0, 0.2f, 0), Vector3.zero } } };
		collectable.AddComponent<BCollectable>().anim = idle;
		collectable.GetComponent<BAudioPlay>().clips = Sounds("collect");

		// A heal trigger at x 6 with healPower 2.
		Block("heal", null, 6, 0.5f, 0.6f, 0.6f, "Other", true).AddComponent<BHeal>().healPower = 2;

		// Unlike the trigger pickups, the hedgehog has a solid, non-trigger box; its music source
		// doesn't play on awake.
		GameObject hedgehog = Obj("hedgehog", null, 9, 0.4f);
		hedgehog.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 4);
		AudioSource hedgehogSource = hedgehog.AddComponent<AudioSource>();
		hedgehogSource.clip = Sound("hedgehog_music");
		hedgehogSource.playOnAwake = false;
		Jezyk jezyk = hedgehog.AddComponent<Jezyk>();
		Animated("hedgehog_sprite", hedgehog.transform, 0, 0, Clip("Idle", 4, 8, true), Clip("IdleR", 4, 8, true), Clip("Look", 4, 8, true), Clip("LookR", 4, 8, true), Clip("Happy", 4, 8, false));
		jezyk.jezBase = Quad("hedgehog_base", hedgehog.transform, 0, -0.3f, 1, 0.2f).transform;
		jezyk.parts = new Rigidbody[3];
		// Three gravity-free part bodies at local x -0.2, 0 and 0.2, y 0.2.
		for (int i = 0; i < 3; i++)
		{
			Rigidbody part = Quad("hedgehog_part_" + i, hedgehog.transform, -0.2f + 0.2f * i, 0.2f, 0.2f, 0.2f).gameObject.AddComponent<Rigidbody>();
			part.useGravity = false;
			jezyk.parts[i] = part;
		}
		jezyk.clip_Sad = Sound("hedgehog_sad");
		jezyk.clip_Youpi = Sound("hedgehog_youpi");

		// The crate is pulled back to z 1.2, and its collider is reset from Block's 4-deep box to
		// a 0.6 cube; its Rigidbody lets it fall from y 2.
		GameObject crate = Block("crate", null, 1.5f, 2, 0.6f, 0.6f);
		crate.transform.position = new Vector3(1.5f, 2, 1.2f);
		crate.GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
		crate.AddComponent<Rigidbody>();
		crate.AddComponent<AudioSource>();
		crate.AddComponent<BAudioPlayOnCollision>().clip = Sound("crate_thud");
	}

	static void Hud()
	{
		// GUICamera sits at y 1 and z -10. Depth 1 draws it after the main camera, which keeps the
		// default depth, and its mask shows layer 8 alone.
		Camera camera = Camera("GUICamera", 0, 1, "Untagged");
		camera.gameObject.layer = gui;
		camera.depth = 1;
		camera.cullingMask = 1 << gui;
		camera.gameObject.AddComponent<GUICamera>();
		Transform hud = Obj("HUD", null, 0, 0).transform;
		// The HUD root takes layer 8 before its children are made, because Obj copies a parent's
		// layer only when a child is created.
		hud.gameObject.layer = gui;

		InGameScoring scoring = Obj("InGameScoring", hud, 0, 0).AddComponent<InGameScoring>();
		// The score and hedgehog texts are anchored to the upper left at offsets (10, 10) and (10,
		// 20).
		scoring.tm_score = Anchored<tk2dTextMesh>("hud_score", hud, GUIAnchor.EAnchorPosition.UpperLeftCorner, 10, 10);
		scoring.tm_jeze = Anchored<tk2dTextMesh>("hud_hedgehogs", hud, GUIAnchor.EAnchorPosition.UpperLeftCorner, 10, 20);

		LifeController lives = Anchored<LifeController>("hud_lives", hud, GUIAnchor.EAnchorPosition.UpperRightCorner, 30, 10);
		// Five life sprites in a row 0.6 apart, x 0 to 2.4, all showing the name life and copied
		// into five separate fields.
		Transform[] life = new Transform[5];
		for (int i = 0; i < 5; i++)
			life[i] = Sprite("life_" + (i + 1), lives.transform, 0.6f * i, 0, "life").transform;
		lives.life1 = life[0];
		lives.life2 = life[1];
		lives.life3 = life[2];
		lives.life4 = life[3];
		lives.life5 = life[4];

		StoneController stones = Anchored<StoneController>("hud_stones", hud, GUIAnchor.EAnchorPosition.UpperMiddleCorner, 0, 10);
		// Ten stone sprites 0.5 apart, centred on the anchor: x = -2.25 + 0.5i runs from -2.25 to
		// 2.25.
		Transform[] stone = new Transform[10];
		for (int i = 0; i < 10; i++)
			stone[i] = Sprite("stone_" + (i + 1), stones.transform, -2.25f + 0.5f * i, 0, "stone").transform;
		stones.stone1 = stone[0];
		stones.stone2 = stone[1];
		stones.stone3 = stone[2];
		stones.stone4 = stone[3];
		stones.stone5 = stone[4];
		stones.stone6 = stone[5];
		stones.stone7 = stone[6];
		stones.stone8 = stone[7];
		stones.stone9 = stone[8];
		stones.stone10 = stone[9];

		// Only the bar's own material gets the 1024 by 128 texture, because Quad makes a new
		// material for each object.
		Renderer bar = Quad("hud_background", hud, 0, 0, 1, 1);
		bar.sharedMaterial.mainTexture = new Texture { name = "hud_bar", width = 1024, height = 128 };
		bar.gameObject.AddComponent<TextureRescale>().snapToAnchor = true;

		// Without touch the HUD ends here; the input wrapper and its six on-screen buttons exist
		// only for touch play.
		if (!touch)
			return;
		IPhoneInputWrapper wrapper = Obj("IPhoneInputWrapper", hud, 0, 0).AddComponent<IPhoneInputWrapper>();
		wrapper.selectionColor = selection;
		wrapper.defaultColor = Color.white;
		// IOSScale gets iPadScale 1 and iPhoneScale 0.9.
		wrapper.gameObject.AddComponent<IOSScale>().iPadScale = 1;
		wrapper.GetComponent<IOSScale>().iPhoneScale = 0.9f;
		// Left and right sit at the lower left with crouch below them; jump and staff mirror them
		// on the right, with tail below.
		wrapper.touch_zone_left = TouchButton("left", wrapper.transform, -5.5f, -3, out wrapper.sprite_left);
		wrapper.touch_zone_right = TouchButton("right", wrapper.transform, -3.5f, -3, out wrapper.sprite_right);
		wrapper.touch_zone_crouch = TouchButton("crouch", wrapper.transform, -4.5f, -4.4f, out wrapper.sprite_crouch);
		wrapper.touch_zone_jump = TouchButton("jump", wrapper.transform, 5.5f, -3, out wrapper.sprite_jump);
		wrapper.touch_zone_staff = TouchButton("staff", wrapper.transform, 3.5f, -3, out wrapper.sprite_staff);
		wrapper.touch_zone_tail = TouchButton("tail", wrapper.transform, 4.5f, -4.4f, out wrapper.sprite_tail);
	}

	/// <summary>
	/// The sprite is made at the parent's origin with a 1.2 square zone, and IOSControlPosition
	/// holds the real placement at z 5. The iPhone position is the iPad one scaled by 0.9, so left
	/// (-5.5, -3) becomes (-4.95, -2.7), with scale 0.8 against 1 on iPad.
	/// </summary>
	static TouchZone TouchButton(string name, Transform parent, float x, float y, out tk2dSprite sprite)
	{
		TouchZone zone = Button("sprite_" + name, "touch_zone_" + name, parent, 0, 0, 1.2f, 1.2f, out sprite);
		IOSControlPosition place = sprite.gameObject.AddComponent<IOSControlPosition>();
		place.iPadPosition = new Vector3(x, y, 5);
		place.iPadScale = 1;
		place.iPhonePosition = new Vector3(x * 0.9f, y * 0.9f, 5);
		place.iPhoneScale = 0.8f;
		return zone;
	}

	static void Panels()
	{
		PanelHelper helper = Obj("PanelHelper", null, 0, 0).AddComponent<PanelHelper>();
		// As in Hud, the helper takes layer 8 first so that both panels and all their children
		// inherit it.
		helper.gameObject.layer = gui;

		InGameMenu menu = helper.inGameMenu = Obj("InGameMenu", helper.transform, 0, 0).AddComponent<InGameMenu>();
		menu.selectionColor = selection;
		// The pause panel is built at destOut, y 13, and destIn is y 1, both at z -5. The graybox
		// is a full 13.4 by 10 quad with alpha 0, moved to z -4.5, just behind the panel.
		menu.destIn = Obj("pause_dest_in", menu.transform, 0, 1, -5).transform;
		menu.destOut = Obj("pause_dest_out", menu.transform, 0, 13, -5).transform;
		menu.graybox = Quad("pause_graybox", menu.transform, 0, 1, 13.4f, 10, 0).transform;
		menu.graybox.position = new Vector3(0, 1, -4.5f);
		Transform panel = menu.panel = Obj("pause_panel", menu.transform, 0, 13, -5).transform;
		Quad("pause_background", panel, 0, 0, 7, 7);
		// Resume, back to map and main menu stack at y 2.5, 1.5 and 0.5. The music and SFX rows
		// below put a digit sprite between arrows at x ±2, and the blur buttons sit side by side
		// at y -2.5.
		menu.touch_zone_resume = PanelButton("resume", panel, 0, 2.5f, out menu.resume);
		menu.touch_zone_back_to_map = PanelButton("back_to_map", panel, 0, 1.5f, out menu.back_to_map);
		menu.touch_zone_main_menu = PanelButton("main_menu", panel, 0, 0.5f, out menu.main_menu);
		menu.touch_zone_music_left = Button("sprite_music_left", "touch_zone_music_left", panel, -2, -0.5f, 0.8f, 0.8f, out menu.mLeft);
		tk2dSprite music = Sprite("sprite_music_value", panel, 0, -0.5f, digits);
		menu.touch_zone_music_right = Button("sprite_music_right", "touch_zone_music_right", panel, 2, -0.5f, 0.8f, 0.8f, out menu.mRight);
		menu.touch_zone_sfx_left = Button("sprite_sfx_left", "touch_zone_sfx_left", panel, -2, -1.5f, 0.8f, 0.8f, out menu.sLeft);
		tk2dSprite sfx = Sprite("sprite_sfx_value", panel, 0, -1.5f, digits);
		menu.touch_zone_sfx_right = Button("sprite_sfx_right", "touch_zone_sfx_right", panel, 2, -1.5f, 0.8f, 0.8f, out menu.sRight);
		menu.touch_zone_blur_on = Button("sprite_blur_on", "touch_zone_blur_on", panel, -1, -2.5f, 1.5f, 0.8f, out menu.blur_on);
		menu.touch_zone_blur_off = Button("sprite_blur_off", "touch_zone_blur_off", panel, 1, -2.5f, 1.5f, 0.8f, out menu.blur_off);
		// The list holds five items in this order. Music and SFX point at the digit sprites, and
		// the blur buttons are not in it.
		menu.menu = new List<InGameMenu.CMenuItem>
		{
			new InGameMenu.CMenuItem { name = "Resume", sprite = menu.resume, itemType = InGameMenu.EMenuSelected.Resume },
			new InGameMenu.CMenuItem { name = "Back to map", sprite = menu.back_to_map, itemType = InGameMenu.EMenuSelected.Back2Map },
			new InGameMenu.CMenuItem { name = "Main menu", sprite = menu.main_menu, itemType = InGameMenu.EMenuSelected.MainMenu },
			new InGameMenu.CMenuItem { name = "Music", sprite = music, itemType = InGameMenu.EMenuSelected.Music },
			new InGameMenu.CMenuItem { name = "SFX", sprite = sfx, itemType = InGameMenu.EMenuSelected.SFX },
		};

		// The end panel is laid out like the pause panel but starts 13 below and sits nearer, at z
		// -6 with its graybox at -5.5, in front of the pause panel's -5.
		EndGamePanel end = helper.endGamePanel = Obj("EndGamePanel", helper.transform, 0, 0).AddComponent<EndGamePanel>();
		end.selectionColor = selection;
		end.destIn = Obj("end_dest_in", end.transform, 0, 1, -6).transform;
		end.destOut = Obj("end_dest_out", end.transform, 0, -13, -6).transform;
		end.graybox = Quad("end_graybox", end.transform, 0, 1, 13.4f, 10, 0).transform;
		end.graybox.position = new Vector3(0, 1, -5.5f);
		panel = end.panel = Obj("end_panel", end.transform, 0, -13, -6).transform;
		Quad("end_background", panel, 0, 0, 7, 7);
		// Five time digits from x -1 and six score digits from x -1.25, all 0.5 apart; each sprite
		// gets all ten digit names.
		tk2dSprite[] time = new tk2dSprite[5], score = new tk2dSprite[6];
		for (int i = 0; i < 5; i++)
			time[i] = Sprite("end_time_" + i, panel, -1 + 0.5f * i, 1.5f, digits);
		for (int i = 0; i < 6; i++)
			score[i] = Sprite("end_score_" + i, panel, -1.25f + 0.5f * i, 0.5f, digits);
		end.t0 = time[0];
		end.t1 = time[1];
		end.t2 = time[2];
		end.t3 = time[3];
		end.t4 = time[4];
		end.s0 = score[0];
		end.s1 = score[1];
		end.s2 = score[2];
		end.s3 = score[3];
		end.s4 = score[4];
		end.s5 = score[5];
		Transform[] stars = new Transform[3];
		ParticleSystem[] smoke = new ParticleSystem[3], sparks = new ParticleSystem[3];
		// Three stars at x -1.5, 0 and 1.5 start disabled and at zero scale. Each has its own
		// smoke and sparks systems as children, so they move with the star.
		for (int i = 0; i < 3; i++)
		{
			Renderer star = Quad("end_star_" + i, panel, -1.5f + 1.5f * i, 2.6f, 1, 1);
			star.enabled = false;
			star.transform.localScale = Vector3.zero;
			stars[i] = star.transform;
			smoke[i] = Obj("end_smoke_" + i, star.transform, 0, 0).AddComponent<ParticleSystem>();
			sparks[i] = Obj("end_sparks_" + i, star.transform, 0, 0).AddComponent<ParticleSystem>();
		}
		end.star0 = stars[0];
		end.star1 = stars[1];
		end.star2 = stars[2];
		end.smoke0 = smoke[0];
		end.smoke1 = smoke[1];
		end.smoke2 = smoke[2];
		end.spark0 = sparks[0];
		end.spark1 = sparks[1];
		end.spark2 = sparks[2];
		// The new-record quad and its slightly larger glow share one spot to the right of the
		// score row.
		end.newrec0 = Quad("end_new_record", panel, 2.2f, 0.5f, 1, 0.5f).transform;
		end.newrec1 = Quad("end_new_record_glow", panel, 2.2f, 0.5f, 1.2f, 0.6f).transform;
		end.touch_zone_repeat = PanelButton("repeat", panel, -2, -2, out end.sRepeat);
		end.touch_zone_menu = PanelButton("menu", panel, 0, -2, out end.sMenu);
		end.touch_zone_next = PanelButton("next", panel, 2, -2, out end.sNext);
		// Repeat, Menu and Next are listed in the order of their buttons from left to right.
		end.menu = new List<EndGamePanel.CMenuItem>
		{
			new EndGamePanel.CMenuItem { name = "Repeat", sprite = end.sRepeat, itemType = EndGamePanel.EMenuSelected.Repeat },
			new EndGamePanel.CMenuItem { name = "Menu", sprite = end.sMenu, itemType = EndGamePanel.EMenuSelected.MainMenu },
			new EndGamePanel.CMenuItem { name = "Next", sprite = end.sNext, itemType = EndGamePanel.EMenuSelected.Next },
		};
		end.boomList = Sounds("star_boom_1", "star_boom_2");
		end.scoreClip = Sound("score_tick");
	}
}
