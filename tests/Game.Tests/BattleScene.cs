using UnityEngine;

/// <summary>
/// The battle scene ("BattleScene") as the engine's scene would hold it: the camera under "CameraControl", the
/// pass-data objects, "_HitNotification", "_CarHandler", the two car containers, "_Battle GM" (start, end,
/// ability casts with their effect prefabs) and "GUI" with its hidden win/loss popup; and BattlePrefabs, the
/// prefabs the battle loads. Containers stand at x -3.5 and 3.5; cars are 6 wide, pieces 1x1; "CloudMaxHeight",
/// where arrows fall from, is at y 5.
/// </summary>
public static class BattleScene
{
	public static void Register()
	{
		World.CommonPrefabs();
		BattlePrefabs.Register();
		Host.RegisterScene("BattleScene", () => Build());
	}

	public static BattleSceneStart Build()
	{
		GameObject control = World.Object(null, "CameraControl", 0, 0);
		World.Camera().transform.parent = control.transform;
		control.AddComponent<CameraZoomPinch>();
		World.Object(null, "CloudMaxHeight", 0, 5);
		World.PassDataObjects();
		new GameObject("_HitNotification").AddComponent<CharacterHurtNotification>();
		GameObject handler = new GameObject("_CarHandler");
		handler.AddComponent<AudioSource>();
		handler.AddComponent<CarMoveHandler>();
		handler.AddComponent<CarCrashHandler>();

		GameObject gui = new GameObject("GUI");
		GameObject popupObject = World.Object(gui, "WinLossPopup", 0, 0);
		popupObject.SetActive(false);
		WinLossPopup popup = popupObject.AddComponent<WinLossPopup>();
		World.Box(popupObject, "popup bg", 0, 0, 6, 4);
		popup.resultText = World.Text(popupObject, "result");
		popup.rewardText = World.Text(popupObject, "reward");
		popup.btnTick = World.Button(popupObject, "btn tick", 0, 0, -1.2f);

		GameObject gm = new GameObject("_Battle GM");
		BattleSceneStart start = gm.AddComponent<BattleSceneStart>();
		start.carContainerP1 = World.Object(null, "Car Container P1", -3.5f, 0);
		start.carContainerP2 = World.Object(null, "Car Container P2", 3.5f, 0);
		start.cBuilder1 = gm.AddComponent<ConstructionBuilder>();
		start.cBuilder2 = gm.AddComponent<ConstructionBuilder>();
		gm.AddComponent<BattleSceneEnd>().winLossPopup = popup;
		AbilityCast cast = gm.AddComponent<AbilityCast>();
		AbilityPrefabs(cast);

		BattleSceneGUI battleGui = gui.AddComponent<BattleSceneGUI>();
		battleGui.winLossPopup = popup;
		battleGui.abilityCast = cast;
		return start;
	}

	/// <summary>The spell effects: meteors falling on the other side, the snow cloud, the cupid, the gold fish
	/// and the golden wall of three bricks in front of the player's car.</summary>
	static void AbilityPrefabs(AbilityCast cast)
	{
		cast.prefabMeteorShower = Host.Prefab("Meteor Shower");
		cast.prefabMeteorShower.transform.position = new Vector3(3.5f, 6, 0);
		for (int i = 0; i < 3; i++)
			BattlePrefabs.Shot<Meteor>(cast.prefabMeteorShower, "meteor", new Vector2(0, -6)).transform.localPosition = new Vector3(1.5f * (i - 1), i, 0);
		cast.prefabSnowBlowing = Effect<BlowingCloud>("Snow Blowing", 4);
		cast.prefabCupid = Effect<Cupid>("Cupid", -4);
		cast.prefabFish = Effect<GoldFish>("Gold Fish", -4);
		cast.prefabGoldWall = Effect<GoldenWall>("Golden Wall", 0);
		for (int i = 0; i < 3; i++)
		{
			GameObject brick = BattlePrefabs.Shot<GoldenWallBrick>(cast.prefabGoldWall, "gold brick", Vector2.zero);
			brick.transform.localPosition = new Vector3(0, i - 2, 0);
			brick.GetComponent<GoldenWallBrick>().hp = 5;
		}
	}

	static GameObject Effect<T>(string name, float x) where T : Component
	{
		GameObject p = Host.Prefab(name);
		p.transform.position = new Vector3(x, 3, 0);
		p.AddComponent<SpriteRenderer>();
		p.AddComponent<T>();
		return p;
	}

	/// <summary>Steps until the win/loss popup shows (at most 90 s of play) and gives it.</summary>
	public static WinLossPopup RunToTheEnd()
	{
		while (World.Find<WinLossPopup>() == null && Time.time < 90) Host.Step();
		Host.Step();
		return World.Find<WinLossPopup>();
	}

	public static BattleSceneStart Start() { return World.Find<BattleSceneStart>(); }

	public static Transform Container(int side) { return (side == 1 ? Start().carContainerP1 : Start().carContainerP2).transform; }

	/// <summary>The pieces of a side in build order: the core first, then the others.</summary>
	public static CharacterBasic[] Pieces(int side) { return Container(side).GetComponentsInChildren<CharacterBasic>(); }

	public static CharacterBasic Core(int side) { return Container(side).Find("core(Clone)").GetComponent<CharacterBasic>(); }
}

/// <summary>
/// The prefabs the battle loads, for BgType, CarType and CharacterType's paths: backgrounds with their walls,
/// cars with wheels and "front check", the core (floating: kinematic until it dies), bricks, shooters with their
/// "weapon" and bullet, the heroes 501 to 503 with their spell prefabs, and the stun effects; the forest's
/// parallax trees and shrooms.
/// </summary>
public static class BattlePrefabs
{
	public static void Register()
	{
		for (int bg = 1; bg <= Const.ISLAND_NUM; bg++) Background(BgType.getResourceFileName(bg));
		GameObject forest = (GameObject)Resources.Load(BgType.getResourceFileName(1));
		BackgroundParallaxForest parallax = forest.AddComponent<BackgroundParallaxForest>();
		parallax.parallaxReductionFactor = 0.1f;
		parallax.leftTree = World.Object(forest, "left tree", -5, 0).transform;
		parallax.rightTree = World.Object(forest, "right tree", 5, 0).transform;
		parallax.midTree = World.Object(forest, "mid tree", 0, 0).transform;
		parallax.leftShroom = World.Object(forest, "left shroom", -6, -3).transform;
		parallax.rightShroom = World.Object(forest, "right shroom", 6, -3).transform;
		for (int car = CarType.CAR1; car <= CarType.CAR4; car++) Car(CarType.getResourceFileName(car));
		Unit<CharacterBasic>(CharacterType.CORE1).GetComponent<Rigidbody2D>().isKinematic = true;
		Unit<CharacterBasic>(CharacterType.BRICK1);
		Unit<CharacterBasic>(CharacterType.BRICK2);
		foreach (int type in new[] { CharacterType.ATK4, CharacterType.ATK10, CharacterType.ATK12 })
			Weapon<WeaponShoot>(Unit<CharacterShoot>(type), new Vector2(5, 0));
		Weapon<BlindShooterWeapon>(Unit<CharacterShoot>(CharacterType.ATK11), new Vector2(5, 0));
		GameObject jelly = Unit<HeroJellyMan>(CharacterType.HERO2);
		Weapon<WeaponShoot>(jelly, new Vector2(5, 0));
		jelly.GetComponent<HeroJellyMan>().jellyCube = Spell<JellyManShield>("jelly cube");
		GameObject iron = Unit<HeroIronMan>(CharacterType.HERO1);
		Weapon<IronManWeapon>(iron, new Vector2(5, 0)).emitTimeInterval = 0.05f;
		iron.GetComponent<HeroIronMan>().ironManShield = Spell<IronManShield>("iron man shield");
		iron.GetComponent<HeroIronMan>().ironManShield.AddComponent<Animator>();
		Unit<HeroSpartan>(CharacterType.HERO3).GetComponent<HeroSpartan>().arrowBullet = Shot<Bullet>(null, "arrow", new Vector2(0, -5));
		Register(Host.Prefab(CharacterBasic.STUN_PREFAB_DIZZY), CharacterBasic.STUN_PREFAB_DIR + CharacterBasic.STUN_PREFAB_DIZZY);
		Register(Host.Prefab(CharacterBasic.STUN_PREFAB_FREEZE), CharacterBasic.STUN_PREFAB_DIR + CharacterBasic.STUN_PREFAB_FREEZE);
	}

	static GameObject Register(GameObject prefab, string path)
	{
		prefab.AddComponent<SpriteRenderer>();
		Host.Register(path, prefab);
		return prefab;
	}

	static string Name(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

	/// <summary>The ground "wallBot" (its top at y -3.5, removing the fallen) and the side and top walls.</summary>
	static void Background(string path)
	{
		GameObject bg = Register(Host.Prefab(Name(path)), path);
		Wall(bg, "wallBot", 0, -4, 24, 1).AddComponent<WallBottom>();
		Wall(bg, "wallLeft", -10, 5, 1, 30);
		Wall(bg, "wallRight", 10, 5, 1, 30);
		Wall(bg, "wallTop", 0, 20, 24, 1);
	}

	static GameObject Wall(GameObject bg, string name, float x, float y, float w, float h)
	{
		GameObject wall = World.Object(bg, name, x, y);
		wall.tag = name;
		wall.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return wall;
	}

	static void Car(string path)
	{
		GameObject car = Register(Host.Prefab(Name(path)), path);
		car.AddComponent<BoxCollider2D>().size = new Vector2(6, 1);
		World.Box(car, "wheel1", -2, -0.5f, 0.6f, 0.6f);
		World.Box(car, "wheel2", 2, -0.5f, 0.6f, 0.6f);
		World.Object(car, "front check", 3, 0);
	}

	static GameObject Unit<T>(int type) where T : CharacterBasic
	{
		string path = CharacterType.getResourceFileName(type);
		GameObject unit = Register(Host.Prefab(Name(path)), path);
		unit.AddComponent<Rigidbody2D>().fixedAngle = true;
		unit.AddComponent<BoxCollider2D>();
		unit.AddComponent<Animator>();
		unit.AddComponent<AudioSource>();
		World.Object(unit, "GroundCheck", 0, -0.5f);
		unit.AddComponent<T>();
		return unit;
	}

	static T Weapon<T>(GameObject unit, Vector2 shotVelocity) where T : Weapon
	{
		T weapon = World.Object(unit, "weapon", 0.6f, 0).AddComponent<T>();
		weapon.bullet = Shot<Bullet>(null, unit.name + " bullet", shotVelocity);
		return weapon;
	}

	/// <summary>A shot (a prefab, or a child of one): a trigger on a kinematic body, tagged "bullet".</summary>
	public static GameObject Shot<T>(GameObject parent, string name, Vector2 velocity) where T : Bullet
	{
		GameObject shot = parent == null ? Host.Prefab(name) : Host.Child(parent, name);
		shot.tag = "bullet";
		shot.AddComponent<SpriteRenderer>();
		shot.AddComponent<Rigidbody2D>().isKinematic = true;
		CircleCollider2D circle = shot.AddComponent<CircleCollider2D>();
		circle.radius = 0.2f;
		circle.isTrigger = true;
		T bullet = shot.AddComponent<T>();
		bullet.moveVelocity = velocity;
		bullet.explosionAnimTime = 0.2f;
		bullet.audioClipHit = Host.Prefab("hit sound");
		bullet.audioClipHit.AddComponent<AudioSource>();
		return shot;
	}

	static GameObject Spell<T>(string name) where T : Component
	{
		GameObject spell = Host.Prefab(name);
		spell.AddComponent<SpriteRenderer>();
		spell.AddComponent<T>();
		return spell;
	}
}
