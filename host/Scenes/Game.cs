/*
 * Builds the Loading and Game scenes in code, wiring every reference the game scripts would
 * otherwise get from their inspector fields. Game first registers one background pool prefab per
 * entry in RunAreas. It then makes the camera, the GameController root, the player, pools, sector
 * prefabs, UI pieces and tutorial objects, handing each to a controller field. Some steps depend
 * on earlier ones: the magnet aura is read from the player's FXController, and the tweaker needs
 * the finished player. Object names matter, because the host's click, type, toggle and show
 * commands find objects by name.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DarkTonic.MasterAudio;
using ParticlePlayground;
using PathologicalGames;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The four areas: the level argument (Default is Cityscape) and its background environment.</summary>
		static readonly (string level, string env)[] RunAreas = { ("Default", "City"), ("Safari", "Safari"), ("Bon Voyage", "Bon Voyage"), ("Market Aisle", "Market Aisle") };

		static partial void RegisterGame(HostOptions options)
		{
			Engine.RegisterScene("Loading", Loading);
			Screen("Game", Game);
		}

		/// <summary>The loading screen: a tip while the Loader brings in Game additively.</summary>
		public static void Loading()
		{
			// loaderElements holds only the screen object; the tip label and Anne are its
			// children, so they are covered by whatever is done to that element.
			Loader loader = Build.Add<Loader>("Loading");
			GameObject screen = Build.Obj("loading-screen", loader.transform);
			loader.loaderElements = new[] { screen };
			loader.loadingLabel = Build.Label("loading-tip", screen.transform);
			loader.loadingText = new[] { "Tap where you want her to go.", "Burst bubbles to climb higher!", "Spend your coins on upgrades." };
			Animator anne = Build.Add<Animator>("Anne", screen.transform);
			// LoadingAnimation on Anne's object gets the loader reference. The Loading state
			// raises HideLoadingScreen at 1 second, and the Play call below puts the animator in
			// that state.
			anne.gameObject.AddComponent<LoadingAnimation>().loader = loader;
			anne.AddEvent("Loading", 1f, "HideLoadingScreen");
			// The controller's default state.
			anne.Play("Loading", 0, 0f);
		}

		/// <summary>
		/// The run: camera with the stop and game-over triggers, the player, the bubble pool and sector prefabs, the
		/// labels, pause button and timer icons, the tutorial pieces, the empress transformer, the background and the
		/// physics tweaker.
		/// </summary>
		public static void Game()
		{
			foreach (var area in RunAreas)
			{
				// This registers Background/CityBGPool, Background/SafariBGPool and so on. The
				// piece names inside each pool, such as CityBGBase, CityBG and CityFG, must match
				// the BGData names built in Backgrounds.
				Engine.RegisterPrefab("Background/" + area.env + "BGPool", BackgroundPool(area.env));
			}

			Camera cam = Build.Camera("GameCamera");
			// With size 8 the view reaches 8 units above and below the camera. The triggers below
			// are children of the camera, so they follow it.
			cam.orthographicSize = 8f;
			// The mystery box's profile finds the controller by this name.
			GameObject root = Build.Obj("GameController");
			GameController gc = root.AddComponent<GameController>();
			gc.cameraObj = cam;
			// Below the view, following the camera: the camera stops at the first, the run ends at the second.
			gc.stopCamTrigger = Trigger("stop-cam", cam.transform, new Vector3(0, -8.5f, 10), new Vector3(12, 0.5f, 1));
			// The stop trigger at local y -8.5 lies just under the view's bottom edge at -8. This
			// box is 20 tall and centred at -20, so it spans -30 to -10. Local z 10 cancels the
			// camera's z of -10, which puts both triggers at world z 0 with the player.
			Trigger("GameOver", cam.transform, new Vector3(0, -20f, 10), new Vector3(12, 20, 1)).tag = "GameOver";
			Build.Add<PlaylistController>("Music", root.transform);

			// Player must run before the next line, which reads the aura from the FXController
			// that Player adds last.
			gc.player = Player(gc);
			gc.magnetAura = gc.player.GetComponent<FXController>().aura.gameObject;
			gc.kachingAura = Build.Obj("kaching-aura", gc.player.transform);

			gc.bubblePool = Build.Add<SpawnPool>("BubblePool", root.transform);
			gc.bubblePool.poolName = "BubblePool";
			// Each of the five prefabs is passed through Engine.AsPrefab before the pool takes its
			// transform.
			foreach (GameObject prefab in new[] { BubblePrefab(), CoinPrefab(), Pickup("MysteryBox"), PowerupPrefab(), Effect("eop_discoball_explode001") })
			{
				gc.bubblePool.AddPrefab(Engine.AsPrefab(prefab).transform);
			}
			// Example: Scene2_1's "0,0m" is a sideways-moving bubble at the sector's origin, and
			// its coin "-1.5,4:1" sits at (-1.5, 4) with type 1.
			gc.sectorPrefabs = new List<Sector>
			{
				SectorPrefab("Scene1_1_Default", "0,0 -1.5,2.5 1.5,5 -1.5,7.5", "-1.5,3.5:0 1.5,6:0", "2.4,9"),
				SectorPrefab("Scene1_2_Default", "0,0 1.5,2.5 -1.5,5 1.5,7.5", "1.5,3.5:0 -1.5,6:0", "-2.4,9"),
				SectorPrefab("Scene1_3", "-2,0 0,2.5 2,5 0,7.5", "0,3.5:0 2,6:1", "-2.4,8"),
				SectorPrefab("Scene2_1", "0,0m -1.5,3 1.5,6m", "-1.5,4:1 1.5,7:0", "2.4,8"),
				SectorPrefab("Scene2_2", "1,0 -1,2.5m 1,5 -1,7.5m", "1,1.5:1 -1,4:2", "-2.4,9"),
				SectorPrefab("Scene2_3", "-1.5,0m 1.5,2.5m -1.5,5m 1.5,7.5m", "0,3.75:2", "2.4,9"),
			};
			gc.tutorialSector = SectorPrefab("Scene_tutorial", "-1.2,0 1.2,5 0,8.5 -1.5,11", "0,2.5:0", "2.4,3");
			// Only the first two bubbles are flagged as tutorial bubbles. The second also gets
			// tutorialIndex 2, and the first keeps its default index.
			gc.tutorialSector.sectorBubbles[0].isTutorialBubble = true;
			gc.tutorialSector.sectorBubbles[1].isTutorialBubble = true;
			gc.tutorialSector.sectorBubbles[1].tutorialIndex = 2;
			// Tiers keep their given order. Bon Voyage, for example, gets sectors 2 to 3 first and
			// then 1 to 2.
			gc.sectSetup = new[]
			{
				Setup("Default", (1, 3)),
				Setup("Safari", (1, 3), (1, 1)),
				Setup("Bon Voyage", (2, 3), (1, 2)),
				Setup("Market Aisle", (3, 3), (1, 3)),
			};

			gc.areaConfig = Resources.Load<AreaConfig>("AreaConfig");
			gc.empressConfig = Resources.Load<UpgradeItemConfig>("TheEmpress");
			gc.magnetConfig = Resources.Load<UpgradeItemConfig>("MagneticBag");
			gc.partyConfig = Resources.Load<UpgradeItemConfig>("PartyTime");
			gc.kachingConfig = Resources.Load<UpgradeItemConfig>("KaChing");
			// If Resources.Load returns null for BoosterConfig, the .booster access throws here
			// and the rest of the scene is not built.
			gc.boosts = Resources.Load<BoosterConfig>("BoosterConfig").booster.ToArray();

			GameObject stats = Build.Obj("game-stats", root.transform);
			gc.gameStatsGroup = stats;
			gc.scoreLabel = Build.Label("score-label", stats.transform);
			gc.totalCoinsLabel = Build.Label("coins-label", stats.transform);
			gc.scoreMultLabel = Build.Label("score-multiplier", stats.transform);
			// The button calls gc.DoPause through its onClick delegate. The host's "click pause"
			// reaches it by the name pause, and its label child is pause-label.
			gc.pauseButton = Build.Button("pause", stats.transform, "PAUSE", gc, "DoPause").gameObject;
			gc.tim = TimerIcons(stats.transform);
			gc.countdownGroup = Build.Obj("countdown", root.transform);
			gc.countdownLabel = Build.Label("countdown-label", gc.countdownGroup.transform);
			gc.unlockAnimator = Build.Add<Animator>("unlock-banner", root.transform);
			gc.unlockLabel = Build.Label("unlock-label", gc.unlockAnimator.transform);
			gc.loadingObject = Build.Obj("loading", root.transform);
			gc.giantBallsBG = Build.Obj("giant-balls", root.transform);
			gc.ps = Build.Add<ParticleSystem>("particles", root.transform);
			gc.particle = Build.Add<PlaygroundParticlesC>("playground", root.transform);
			gc.empressAnimator = Transformer(gc, root.transform);
			gc.bgManager = Backgrounds(root.transform);
			gc.promoScoreArray = new[] { 5000, 10000, 20000 };
			gc.empressSound = "sfx_empress";
			gc.voEmpress = new[] { "vo_empress" };
			gc.voMagnet = new[] { "vo_magnet" };
			gc.voPartyTime = new[] { "vo_party_time" };
			gc.voKaching = new[] { "vo_kaching" };
			gc.voNewHighScore = "vo_new_high_score";

			// The first-run tutorial: a stop just above her start, the instruction popup and the hotspots.
			gc.tutorialStops = new[] { Trigger("tutorial-stop", root.transform, new Vector3(0, -3.5f, 0), new Vector3(10, 0.5f, 1)) };
			// The tutorial stop created above sits at y -3.5 under the root at the origin, which
			// is 1.5 units above the player's start at y -5.
			gc.tutPopup = Build.Add<TutorialPopup>("tutorial-popup", root.transform);
			gc.tutPopup.instructionsText = Build.Label("instructions", gc.tutPopup.transform);
			// A 1.5 by 1.5 trigger at the root's origin, whose TutorialHotspot holds the
			// controller.
			gc.hotSpot = Trigger("hotspot", root.transform, Vector3.zero, new Vector3(1.5f, 1.5f, 1));
			gc.hotSpot.AddComponent<TutorialHotspot>().gameController = gc;
			gc.hotSpotStatic = Build.Obj("hotspot-static", root.transform);
			gc.hotSpotMainMenu = Build.Obj("hotspot-main-menu", root.transform);
			// Three steps; only the second sets directMoveToNextStep.
			gc.allTutorialSteps = new[]
			{
				new TutorialStep { instruction = "Tap the bubble to jump on it." },
				new TutorialStep { instruction = "Every bubble you burst sends you higher. Tap to go on.", directMoveToNextStep = true },
				new TutorialStep { instruction = "Tap the next bubble, then get ready!" },
			};

			// This comes last because it takes the finished player.
			Tweaker(gc.player, root.transform);
		}

		static CharacterBehavior Player(GameController gc)
		{
			GameObject go = Build.Obj("Player");
			go.tag = "Player";
			// Her start at y -5 is the height the tutorial stop in Game is measured from.
			go.transform.position = new Vector3(0, -5, 0);
			CharacterBehavior player = go.AddComponent<CharacterBehavior>();
			player.gameController = gc;
			go.AddComponent<SphereCollider>();
			player.ownBody = go.AddComponent<Rigidbody>();
			BubbleBurster burster = go.AddComponent<BubbleBurster>();
			burster.gameController = gc;
			burster.ballSound = "sfx_bubble_pop";
			player.charAnim = go.AddComponent<CharacterAnimator>();
			player.charAnim.charBehavior = player;
			Animator anne = Build.Add<Animator>("Anne", go.transform);
			// The Anticipation clip raises OnAnticipationEnd at 0.25 seconds. AnimationEvents on
			// the same child holds the CharacterAnimator as parentCharAnim.
			anne.AddEvent("Anticipation", 0.25f, "OnAnticipationEnd");
			anne.gameObject.AddComponent<AnimationEvents>().parentCharAnim = player.charAnim;
			player.charAnim.anneAnimator = anne;
			// Turns an empress pickup ahead of her in empress into another power-up.
			GameObject reroll = Build.Obj("RerollItem", go.transform);
			reroll.tag = "RerollItem";
			SphereCollider rerollZone = reroll.AddComponent<SphereCollider>();
			rerollZone.isTrigger = true;
			// A trigger sphere of radius 3, tagged RerollItem, that moves with the player as her
			// child.
			rerollZone.radius = 3f;
			// Build.Obj with active false, so the dress and the glow start hidden.
			player.empressItems = new[] { Build.Obj("empress-dress", go.transform, false) };
			player.glow = Build.Obj("empress-glow", go.transform, false);
			player.empressSfx = "sfx_empress_transform";
			Aura aura = Build.Add<Aura>("magnet-aura", go.transform);
			aura.ownSprite = aura.gameObject.AddComponent<SpriteRenderer>();
			aura.colorArray = new[] { new Color(1, 0.8f, 0.2f, 1), new Color(1, 1, 1, 1) };
			go.AddComponent<FXController>().aura = aura;
			return player;
		}

		/// <summary>
		/// Places a child at a local position with a trigger BoxCollider of the given size. It
		/// returns the GameObject so callers can tag it or add components.
		/// </summary>
		static GameObject Trigger(string name, Transform parent, Vector3 localPosition, Vector3 size)
		{
			GameObject go = Build.Obj(name, parent);
			go.transform.localPosition = localPosition;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = size;
			return go;
		}

		static GameObject BubblePrefab()
		{
			GameObject go = Build.Obj("Bubble");
			go.tag = "Bubble";
			Bubble bubble = go.AddComponent<Bubble>();
			bubble.meshObject = Build.Obj("mesh", go.transform);
			bubble.meshRender = bubble.meshObject.AddComponent<MeshRenderer>();
			bubble.sparkles = Build.Obj("sparkles", go.transform);
			go.AddComponent<SphereCollider>().isTrigger = true;
			return go;
		}

		static GameObject CoinPrefab()
		{
			GameObject go = Pickup("Coin");
			// Pickup has already added the SphereCollider, so this only shrinks its radius to 0.4.
			go.GetComponent<SphereCollider>().radius = 0.4f;
			go.AddComponent<Coin>();
			return go;
		}

		static GameObject Pickup(string name)
		{
			GameObject go = Build.Obj(name);
			// The tag equals the name, which gives the tags Coin, MysteryBox and PowerupPickup.
			go.tag = name;
			go.AddComponent<SphereCollider>().isTrigger = true;
			return go;
		}

		static GameObject PowerupPrefab()
		{
			GameObject go = Pickup("PowerupPickup");
			PowerupPickup pickup = go.AddComponent<PowerupPickup>();
			pickup.empressSprite = Build.Add<SpriteRenderer>("empress", go.transform);
			pickup.partySprite = Build.Add<SpriteRenderer>("party", go.transform);
			pickup.magnetSprite = Build.Add<SpriteRenderer>("magnet", go.transform);
			pickup.kachingSprite = Build.Add<SpriteRenderer>("kaching", go.transform);
			return go;
		}

		static GameObject Effect(string name)
		{
			DestroyFX fx = Build.Add<DestroyFX>(name);
			fx.lifeTime = 0.5f;
			return fx.gameObject;
		}

		/// <summary>
		/// A sector prefab: bubbles "x,y" (suffix m: moves sideways), coins "x,y:type" and power-up places, in sector
		/// units above its lowest bubble (the first).
		/// </summary>
		static Sector SectorPrefab(string name, string bubbles, string coins, string places)
		{
			// Every list string needs at least one entry: an empty string splits into one empty
			// part that fails to parse, and lowestElement reads bubble 0. Example: "1,0 -1,2.5m"
			// gives a still bubble at (1,0) and a moving, horizontal one at (-1,2.5). Every bubble
			// gets speed 1.5 and range 2.
			Sector sector = Build.Add<Sector>(name);
			sector.sectorBubbles = new List<Bubble>();
			sector.sectorCoins = new List<Coin>();
			sector.powerupLocations = new List<GameObject>();
			foreach (string b in bubbles.Split(' '))
			{
				Bubble bubble = Build.Add<Bubble>("Bubble", sector.transform);
				bubble.transform.localPosition = Point(b.TrimEnd('m'));
				bubble.isMovingType = bubble.isHorizontal = b.EndsWith("m");
				bubble.moveSpeed = 1.5f;
				bubble.maxRangeForMovement = 2f;
				sector.sectorBubbles.Add(bubble);
			}
			foreach (string c in coins.Split(' '))
			{
				string[] parts = c.Split(':');
				Coin coin = Build.Add<Coin>("Coin", sector.transform);
				coin.transform.localPosition = Point(parts[0]);
				coin.originalCoinType = int.Parse(parts[1]);
				sector.sectorCoins.Add(coin);
			}
			foreach (string p in places.Split(' '))
			{
				GameObject place = Build.Obj("powerup-location", sector.transform);
				place.transform.localPosition = Point(p);
				sector.powerupLocations.Add(place);
			}
			sector.lowestElement = sector.sectorBubbles[0].gameObject;
			// This runs after all children are placed. Its return value is not used, and the
			// sector component is returned instead.
			Engine.AsPrefab(sector.gameObject);
			return sector;
		}

		static Vector3 Point(string xy)
		{
			// The invariant culture parses "1.5" the same way under any system locale, and z is
			// always 0.
			string[] v = xy.Split(',');
			return new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), 0);
		}

		/// <summary>An area's tiers in order, each a range of sector numbers.</summary>
		static SectorSetup Setup(string area, params (int start, int end)[] tiers)
		{
			return new SectorSetup { name = area, tiers = tiers.Select(t => new SectorTierSetup { startIdx = t.start, endIdx = t.end }).ToArray() };
		}

		/// <summary>The row of power-up timers and its pool of icons (sprites in SetIconType's order).</summary>
		static TimerIconManager TimerIcons(Transform parent)
		{
			TimerIconManager tim = Build.Add<TimerIconManager>("timer-icons", parent);
			tim.activeIcons = new List<TimerIcon>();
			tim.manGrid = Build.Obj("timer-grid", tim.transform).transform;
			tim.offset = 0.2f;
			tim.iconPool = Build.Add<SpawnPool>("TimerIconPool", tim.transform);
			tim.iconPool.poolName = "TimerIconPool";
			TimerIcon icon = Build.Add<TimerIcon>("TimerIcon");
			icon.coverFill = Build.Add<UISprite>("cover", icon.transform);
			icon.coverFill.spriteName = "timer-cover";
			// Six children named by the list, each with spriteName "timer-" plus its name, such as
			// timer-magnet. Their order must follow SetIconType.
			icon.iconSprites = new[] { "booster-1", "booster-2", "empress", "kaching", "magnet", "party" }.Select(s =>
			{
				UISprite sprite = Build.Add<UISprite>(s, icon.transform);
				sprite.spriteName = "timer-" + s;
				return sprite;
			}).ToArray();
			// The icon becomes a prefab only after its cover and sprites exist.
			tim.iconPool.AddPrefab(Engine.AsPrefab(icon.gameObject).transform);
			return tim;
		}

		/// <summary>The empress transformation: its clip starts the empress pose, the glow and sound, then ends itself.</summary>
		static TransformerCode Transformer(GameController gc, Transform parent)
		{
			TransformerCode transformer = Build.Add<TransformerCode>("Transformer", parent);
			transformer.gc = gc;
			transformer.childAnimators = new Animator[0];
			Animator animator = transformer.ownAnimator = transformer.gameObject.AddComponent<Animator>();
			animator.AddTransition("transform", "Transform");
			animator.AddTransition("idle", "Idle");
			// In the Transform state the events fire in this order: StartEmpressAnim at 0.2 s,
			// StartGlowMusic at 0.5 s, PlayEmpressSfx at 0.6 s, then TransformEnd at 1.8 s.
			animator.AddEvent("Transform", 0.2f, "StartEmpressAnim");
			animator.AddEvent("Transform", 0.5f, "StartGlowMusic");
			animator.AddEvent("Transform", 0.6f, "PlayEmpressSfx");
			animator.AddEvent("Transform", 1.8f, "TransformEnd");
			return transformer;
		}

		/// <summary>The despawner and, per area, the back (BG) and front (FG) pieces it stacks.</summary>
		static BackgroundDespawner Backgrounds(Transform parent)
		{
			BackgroundDespawner bd = Build.Add<BackgroundDespawner>("Background", parent);
			bd.bgPoolParent = bd.transform;
			// Example for Safari: base SafariBGBase, pieces SafariBG and SafariFG, both starting
			// at 0 with 2 spawned. Their z depths are 20 and 5 and their y steps 30 and 20.
			// maxCount is -1 for both, which the demo scene's comment calls no cap.
			bd.allBGData = RunAreas.Select(a => new BGData
			{
				name = a.env, baseBgName = a.env + "BGBase", bgPrefabNames = new[] { a.env + "BG", a.env + "FG" },
				initialLocations = new[] { 0f, 0f }, initialSpawnCount = new[] { 2, 2 }, zDepths = new[] { 20f, 5f },
				yIncrements = new[] { 30f, 20f }, maxCount = new[] { -1, -1 },
			}).ToArray();
			return bd;
		}

		/// <summary>The Resources prefab Background/&lt;env&gt;BGPool: a pool holding that area's pieces.</summary>
		static GameObject BackgroundPool(string env)
		{
			SpawnPool pool = Build.Add<SpawnPool>(env + "BGPool");
			foreach (string piece in new[] { "BGBase", "BG", "FG" })
			{
				Background bg = Build.Add<Background>(env + piece);
				// Every piece gets despawnPoint 30, and only the FG piece gets the promo animator.
				bg.despawnPoint = 30f;
				if (piece == "FG")
				{
					bg.promoAnimator = bg.gameObject.AddComponent<Animator>();
					bg.promoAnims = new[] { "promo" };
				}
				pool.AddPrefab(Engine.AsPrefab(bg.gameObject).transform);
			}
			// The pieces are made into prefabs first, then the pool holding them, which is what
			// RegisterPrefab receives.
			return Engine.AsPrefab(pool.gameObject);
		}

		/// <summary>The debug panel for the player's physics values.</summary>
		static void Tweaker(CharacterBehavior player, Transform parent)
		{
			TweakerController tweaker = Build.Add<TweakerController>("Tweaker", parent);
			tweaker.charBehavior = player;
			// These buttons call OpenTweaker and CloseTweaker on the tweaker through their onClick
			// delegates.
			tweaker.tweakerButton = Build.Button("tweaker", tweaker.transform, "TWEAK", tweaker, "OpenTweaker").gameObject;
			tweaker.popupParent = Build.Obj("tweaker-panel", tweaker.transform);
			// The host's type command finds these inputs by name, such as mass, and sets the
			// UIInput value.
			tweaker.massInput = Build.Add<UIInput>("mass", tweaker.popupParent.transform);
			tweaker.forceInput = Build.Add<UIInput>("force", tweaker.popupParent.transform);
			tweaker.frictionInput = Build.Add<UIInput>("friction", tweaker.popupParent.transform);
			tweaker.maxYSpeedInput = Build.Add<UIInput>("max-y-speed", tweaker.popupParent.transform);
			tweaker.lerpInput = Build.Add<UIInput>("lerp", tweaker.popupParent.transform);
			tweaker.closeButton = Build.Button("tweaker-close", tweaker.popupParent.transform, "CLOSE", tweaker, "CloseTweaker").gameObject;
		}
	}
}
