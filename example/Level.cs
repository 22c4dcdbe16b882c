/*
 * Builds the game's level in code, the way its scene and prefabs would be set up in the editor, and
 * keeps the references the host shows and presses. Art is blank placeholders.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Level
{
	public const int PlayerLayer = 8, EnemiesLayer = 9, BulletsLayer = 10, BuildingsLayer = 11, StayForeverLayer = 12;
	public const int DefaultSeed = 1;

	public static readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
	public static GameManager Game;
	public static ArchitectManager Architect;
	public static Transform Player, Enemies, Environment;
	public static Health PlayerHealth, ObeliskHealth;
	public static Text WaveText, MoneyText, InfoText, WallPriceText, EnergyTowerPriceText, RocketTowerPriceText, BuildingTitleText, SellPriceText;
	public static RawImage HealthBar, EnergyBar;
	public static GameObject InfoPanel, GameOverPanel, GameFinishedPanel, ArchitectPanel, BuildPanel, BuildingInfoPanel;
	public static AudioSource Sounds;
	public static AudioClip GunShot;
	public static ParticleSystem[] Particles;

	// The engine's settings, then level 0 loaded.
	public static void Start(int seed)
	{
		Screen.width = 320;
		Screen.height = 180;
		Engine.frameTime = 1.0f / 60.0f;
		Random.seed = seed;
		string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Player", "Enemies", "Bullets", "Buildings", "StayForever" };
		names.CopyTo(Engine.layerNames, 0);
		Physics2D.IgnoreLayerCollision(BulletsLayer, PlayerLayer);
		Physics2D.IgnoreLayerCollision(BulletsLayer, BulletsLayer);
		Engine.RegisterLevel(0, Build);
		Engine.LoadLevel(0);
	}

	static GameObject Make(string name, Transform parent, float x = 0, float y = 0, int layer = 0)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	static CircleCollider2D Collider(GameObject go, float radius, bool isTrigger = false)
	{
		CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
		collider.radius = radius;
		collider.isTrigger = isTrigger;
		return collider;
	}

	static SpriteRenderer Sprite(GameObject go)
	{
		SpriteRenderer spriteRenderer = go.AddComponent<SpriteRenderer>();
		spriteRenderer.sprite = new Sprite { name = go.name };
		spriteRenderer.material = new Material { name = "Sprites-Default" };
		return spriteRenderer;
	}

	static void SortedSprite(GameObject go, params SpriteRenderer[] spriteRenderers)
	{
		go.AddComponent<SortedSprite>()._spriteRenderers = spriteRenderers;
	}

	static Animator Animator(GameObject go, string parameter, string method)
	{
		Animator animator = go.AddComponent<Animator>();
		animator.clipEvents = new[] { new ClipEvent { parameter = parameter, length = 0.5f, method = method } };
		return animator;
	}

	static WhiteSpriteFlash Flash(GameObject go, SpriteRenderer spriteRenderer)
	{
		WhiteSpriteFlash flash = go.AddComponent<WhiteSpriteFlash>();
		flash._spriteRenderer = spriteRenderer;
		flash._whiteMaterial = new Material { name = "White" };
		return flash;
	}

	static GameObject Ui(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, Transform parent)
	{
		return Ui(name, parent).AddComponent<Text>();
	}

	static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
	{
		Button button = Ui(name, parent, active).AddComponent<Button>();
		button.onClick.AddListener(onClick);
		Buttons[name] = button;
		return button;
	}

	static LayerMask Mask(int layer)
	{
		return 1 << layer;
	}

	// A building prefab: health, its destruction clip and a solid collider on Buildings.
	static GameObject Building(string tag, Transform prefabs, out Health health, out Animator animator, out CircleCollider2D collider)
	{
		GameObject go = Make(tag, prefabs, 0, 0, BuildingsLayer);
		go.tag = tag;
		health = Add<Health>(go);
		animator = Animator(go, "Destruction", "DestructionAnimationDidFinish");
		collider = Collider(go, 8.0f);
		SortedSprite(go, Sprite(go));
		return go;
	}

	static void Build()
	{
		Buttons.Clear();

		// cameras
		GameObject mainCamera = Make("Main Camera", null);
		mainCamera.transform.position = new Vector3(0, 0, -10);
		Camera camera = Add<Camera>(mainCamera);
		Add<PixelPerfectCamera>(mainCamera)._camera = camera;
		Add<ControlsManager>(mainCamera)._mainCamera = camera;

		GameObject floorCamera = Make("Floor Camera", null);
		Camera floorView = Add<Camera>(floorCamera);
		floorView.orthographicSize = Screen.height * 0.5f;
		StayForeverCamera stayForeverCamera = Add<StayForeverCamera>(floorCamera);
		stayForeverCamera._material = new Material { name = "Floor" };
		stayForeverCamera._floorTexture = new Texture { name = "Floor" };
		Add<FullscreenQuad>(Make("Floor Quad", null))._camera = floorView;

		Environment = Make("Environment", null).transform;
		Enemies = Make("Enemies", null).transform;
		Transform prefabs = Make("Prefabs", null).transform;
		prefabs.gameObject.SetActive(false);

		// prefabs: plasma bullet, bullet shell and plasma rifle
		GameObject bullet = Make("PlasmaBullet", prefabs, 0, 0, BulletsLayer);
		Add<Rigidbody2D>(bullet);
		Collider(bullet, 1.0f);
		Sprite(bullet);
		PlasmaBullet plasmaBullet = Add<PlasmaBullet>(bullet);

		GameObject shell = Make("BulletShell", prefabs);
		Sprite(shell);
		BulletShell bulletShell = Add<BulletShell>(shell);
		bulletShell._gravity = 2000.0f;

		PlasmaRifle rifle = Add<PlasmaRifle>(Make("PlasmaRifle", prefabs));
		rifle._bulletPrefab = plasmaBullet;
		rifle._bulletShellPrefab = bulletShell;

		// prefab: the enemy, with its character and its hit detector
		GameObject enemy = Make("BasicEnemy", prefabs, 0, 0, EnemiesLayer);
		Rigidbody2D enemyBody = Add<Rigidbody2D>(enemy);
		CircleCollider2D enemyCollider = Collider(enemy, 4.0f);
		Health enemyHealth = Add<Health>(enemy);
		enemyHealth._maxHealth = 3.0f;
		BasicEnemyController enemyController = Add<BasicEnemyController>(enemy);
		EnemyFollowMovement enemyMovement = Add<EnemyFollowMovement>(enemy);
		Add<MovingFriction>(enemy);
		BasicEnemyAttack enemyAttack = Add<BasicEnemyAttack>(enemy);
		enemyAttack._enemyTransform = enemy.transform;
		ObjectList stayForeverList = Add<ObjectList>(enemy);

		GameObject enemyCharacter = Make("Character", enemy.transform);
		SpriteRenderer enemySprite = Sprite(enemyCharacter);
		Animator enemyAnimator = Add<Animator>(enemyCharacter);
		WhiteSpriteFlash enemyFlash = Flash(enemyCharacter, enemySprite);
		SortedSprite(enemyCharacter, enemySprite);
		BasicEnemyAnimationController enemyAnimation = Add<BasicEnemyAnimationController>(enemyCharacter);
		enemyAnimation._basicEnemyController = enemyController;
		enemyAnimation._enemyCharacterTransform = enemyCharacter.transform;
		enemyAnimation._whiteSpriteFlash = enemyFlash;
		enemyAnimation._animator = enemyAnimator;
		stayForeverList._objects = new[] { enemyCharacter };

		GameObject hitDetector = Make("HitDetector", enemy.transform);
		Collider(hitDetector, 8.0f, true);
		enemyController._enemyAttack = enemyAttack;
		enemyController._enemyMovement = enemyMovement;
		enemyController._triggerHitDetector = Add<TriggerHitDetector>(hitDetector);
		enemyController._collider2D = enemyCollider;
		enemyController._stayForeverObjectList = stayForeverList;
		enemyController._buildingsAndWallsLayerMask = Mask(BuildingsLayer);
		enemyController._bulletsLayerMask = Mask(BulletsLayer);
		enemyController._playerLayerMask = Mask(PlayerLayer);
		enemyController._health = enemyHealth;
		enemyController._rigidbody2D = enemyBody;

		// prefabs: rocket and coin
		GameObject rocket = Make("Rocket", prefabs);
		GameObject rocketSprite = Make("Sprite", rocket.transform);
		Rocket rocketScript = Add<Rocket>(rocket);
		rocketScript._spriteTransform = rocketSprite.transform;
		rocketScript._spriteRenderer = Sprite(rocketSprite);
		rocketScript._enemyLayerMask = Mask(EnemiesLayer);

		GameObject coin = Make("Coin", prefabs);
		Collider(coin, 4.0f, true);
		Sprite(coin);
		Coin coinScript = Add<Coin>(coin);
		coinScript._animator = Animator(coin, "PickedUp", "PickupAnimationFinished");
		coinScript._playerLayerMask = Mask(PlayerLayer);

		// prefabs: the buildings
		Health health;
		Animator animator;
		CircleCollider2D collider;

		GameObject wall = Building("Wall", prefabs, out health, out animator, out collider);
		Wall wallScript = Add<Wall>(wall);
		wallScript._health = health;
		wallScript._animator = animator;
		wallScript._collider2D = collider;
		HealthSprite healthSprite = Add<HealthSprite>(wall);
		healthSprite._spriteRenderer = wall.GetComponent<SpriteRenderer>();
		healthSprite._health = health;
		healthSprite._sprites = new[] { new Sprite { name = "Wall0" }, new Sprite { name = "Wall1" }, new Sprite { name = "Wall2" }, new Sprite { name = "Wall3" } };

		GameObject energyTower = Building("EnergyTower", prefabs, out health, out animator, out collider);
		EnergyTower energyTowerScript = Add<EnergyTower>(energyTower);
		energyTowerScript._health = health;
		energyTowerScript._animator = animator;
		energyTowerScript._collider2D = collider;

		GameObject rocketTower = Building("RocketTower", prefabs, out health, out animator, out collider);
		RocketTower rocketTowerScript = Add<RocketTower>(rocketTower);
		rocketTowerScript._health = health;
		rocketTowerScript._animator = animator;
		rocketTowerScript._enemyLayerMask = Mask(EnemiesLayer);

		// the obelisk
		GameObject obelisk = Make("Obelisk", Environment, 0, 0, BuildingsLayer);
		ObeliskHealth = Add<Health>(obelisk);
		Obelisk obeliskScript = Add<Obelisk>(obelisk);
		obeliskScript._health = ObeliskHealth;
		obeliskScript._animator = Animator(obelisk, "Destruction", "DestructionAnimationDidFinish");
		Collider(obelisk, 8.0f);
		Add<Light>(obelisk);
		Add<PulsingLight>(obelisk);
		SpriteRenderer obeliskSprite = Sprite(obelisk);
		Add<PulsingSprite>(obelisk);
		SortedSprite(obelisk, obeliskSprite);

		// the player, its character and its muzzle, and the cursor
		GameObject player = Make("Player", null, 0, -20, PlayerLayer);
		Player = player.transform;
		Rigidbody2D playerBody = Add<Rigidbody2D>(player);
		Collider(player, 4.0f);
		PlayerHealth = Add<Health>(player);
		PlayerController playerController = Add<PlayerController>(player);
		PlayerMovement playerMovement = Add<PlayerMovement>(player);
		PlayerShooting playerShooting = Add<PlayerShooting>(player);
		CharacterAnimationController characterAnimation = Add<CharacterAnimationController>(player);
		RigidbodyVelocityAudioVolume footsteps = Add<RigidbodyVelocityAudioVolume>(player);
		footsteps._rigidbody2D = playerBody;
		footsteps._audioSource = Add<AudioSource>(player);

		GameObject character = Make("Character", player.transform, 0, -20);
		SpriteRenderer characterSprite = Sprite(character);
		GameObject muzzleFlash = Make("MuzzleFlash", character.transform, 0, -14);
		SpriteRenderer muzzleFlashSprite = Sprite(muzzleFlash);
		SortedSprite(player, characterSprite, muzzleFlashSprite);
		GameObject muzzle = Make("Muzzle", player.transform, 0, -14);

		GameObject cursor = Make("Cursor", null);
		Sprite(cursor);
		CursorController cursorController = Add<CursorController>(cursor);

		playerController._health = PlayerHealth;
		playerController._playerShooting = playerShooting;
		playerController._playerMovement = playerMovement;
		playerMovement._playerShooting = playerShooting;
		playerShooting._cursorController = cursorController;
		playerShooting._startTransform = muzzle.transform;
		playerShooting._playerTransform = Player;
		playerShooting._playerController = playerController;
		playerShooting._weaponPrefabs = new Weapon[] { rifle };
		characterAnimation._playerMovement = playerMovement;
		characterAnimation._cursorController = cursorController;
		characterAnimation._playerTransform = Player;
		characterAnimation._animator = Add<Animator>(character);
		characterAnimation._characterTransform = character.transform;
		characterAnimation._playerShooting = playerShooting;
		characterAnimation._gunFireSpriteRenderer = muzzleFlashSprite;
		characterAnimation._health = PlayerHealth;
		characterAnimation._whiteSpriteFlash = Flash(character, characterSprite);

		// the HUD
		Transform canvas = Ui("Canvas", null).transform;
		WaveText = Label("WaveText", canvas);
		Add<WaveIndicator>(WaveText.gameObject)._waveText = WaveText;
		MoneyText = Label("MoneyText", canvas);
		Add<MoneyIndicator>(MoneyText.gameObject)._moneyText = MoneyText;
		HealthBar = Add<RawImage>(Ui("HealthBar", canvas));
		PlayerHealthIndicator healthIndicator = Add<PlayerHealthIndicator>(HealthBar.gameObject);
		healthIndicator._playerHealth = PlayerHealth;
		healthIndicator._barImage = HealthBar;
		EnergyBar = Add<RawImage>(Ui("EnergyBar", canvas));
		Add<EnergyIndicator>(EnergyBar.gameObject)._barImage = EnergyBar;
		InfoPanel = Ui("InfoPanel", canvas, false);
		InfoText = Label("InfoText", InfoPanel.transform);
		GameFinishedPanel = Ui("GameFinishedPanel", canvas, false);
		GameOverPanel = Ui("GameOverPanel", canvas, false);

		// the managers
		GameObject managers = Make("Managers", null);
		Game = Add<GameManager>(managers);
		Game._playerTransform = Player;
		Game._playerControl = playerController;
		Game._gameOverPanel = GameOverPanel;
		Game._gameFinishedPanel = GameFinishedPanel;
		Game._infoPanel = InfoPanel;
		Game._infoText = InfoText;
		Button("restart", GameOverPanel.transform, Game.RestartGame);

		WaveManager waveManager = Add<WaveManager>(managers);
		waveManager._enemiesContainer = Enemies;
		waveManager._basicEnemyPrefab = enemyController;
		Add<EnergyManager>(managers);
		Add<CoinManager>(managers)._coinPrefab = coinScript;
		Add<StayForeverManager>(managers)._layer = Mask(StayForeverLayer);
		Add<SortedSpriteManager>(managers);
		Add<MapManager>(managers);
		SoundManager soundManager = Add<SoundManager>(managers);
		Sounds = soundManager._audioSource = Add<AudioSource>(managers);
		GunShot = new AudioClip { name = "GunShot" };
		soundManager._gunShotSounds = new[] { GunShot };
		soundManager._enemyScreamSounds = new[] { new AudioClip { name = "EnemyScream" } };
		Particles = new[] { Add<ParticleSystem>(Make("ShotHitDebris", null)), Add<ParticleSystem>(Make("RocketExplosion0", null)), Add<ParticleSystem>(Make("RocketExplosion1", null)) };
		Add<PSEffectsManager>(managers)._shotHitDebrisPS = Particles[0];
		RocketManager rocketManager = Add<RocketManager>(managers);
		rocketManager._rocketPrefab = rocketScript;
		rocketManager._rocketExplosionPS0 = Particles[1];
		rocketManager._rocketExplosionPS1 = Particles[2];

		// architect mode: its UI, the grid sprite and the manager
		ArchitectPanel = Ui("ArchitectPanel", canvas);
		Architect = Add<ArchitectManager>(managers);
		Architect._architectUIPanel = ArchitectPanel;
		Architect._mainCamera = camera;
		Architect._energyTowerPrefab = energyTower;
		Architect._rocketTowerPrefab = rocketTower;
		Architect._wallPrefab = wall;
		Architect._environmentTransform = Environment;
		Architect._hoverCursorTransform = (RectTransform)Ui("HoverCursor", ArchitectPanel.transform).transform;
		Architect._gridSprite = Make("Grid", null);
		Sprite(Architect._gridSprite);
		Architect._continueButton = Button("continue", ArchitectPanel.transform, Game.CloseArchitectModeAndStartNewWave);
		Architect._closeCurrentDialogButton = Button("close", ArchitectPanel.transform, Architect.CloseCurrentDialog, false).gameObject;

		BuildPanel = Architect._buildPanel = Ui("BuildPanel", ArchitectPanel.transform);
		WallPriceText = Architect._wallBuildPriceText = Label("WallPrice", BuildPanel.transform);
		EnergyTowerPriceText = Architect._energyTowerBuildPriceText = Label("EnergyTowerPrice", BuildPanel.transform);
		RocketTowerPriceText = Architect._rocketTowerBuildPriceText = Label("RocketTowerPrice", BuildPanel.transform);
		Architect._buildWallButton = Button("wall", BuildPanel.transform, Architect.BuildWallAtCurrentPos);
		Architect._buildEnergyTowerButton = Button("energytower", BuildPanel.transform, Architect.BuildEnergyTowerAtCurrentPos);
		Architect._buildRocketTowerButton = Button("rockettower", BuildPanel.transform, Architect.BuildRocketTowerAtCurrentPos);

		BuildingInfoPanel = Architect._infoPanel = Ui("BuildingInfoPanel", ArchitectPanel.transform);
		BuildingTitleText = Architect._buildingTitleText = Label("Title", BuildingInfoPanel.transform);
		Architect._buildingLevelText = Label("Level", BuildingInfoPanel.transform);
		SellPriceText = Architect._buildingSellPriceText = Label("SellPrice", BuildingInfoPanel.transform);
		Button("sell", BuildingInfoPanel.transform, Architect.SellSelectedBuilding);
	}
}
