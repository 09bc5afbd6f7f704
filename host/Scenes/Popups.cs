/*
 * Builds every popup prefab once into a static list, then gives each scene a popup layer whose
 * pool holds that list. Popups() fills the list, PopupLayer() makes a GoodPopupManager, PopupCore,
 * four decors and a "Popup" SpawnPool from it, and Screen() wraps each screen's builder so its
 * layer comes first. Title's scene runs Persistent (which calls Popups) before PopupLayer, so
 * later scenes find the list already filled. Window, Texts, InputFields, Toggle and Tween are the
 * shared builders the prefabs are made from.
 */
using System.Collections.Generic;
using DG.Tweening;
using Elnovex;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Shared by every scene's pool: the same prefab transforms are added to each new pool, and
		/// a layer built while the list is empty gets an empty pool.
		/// </summary>
		static readonly List<Transform> popupPrefabs = new List<Transform>();

		/// <summary>Registers a screen scene: each screen holds its own popup manager (the managers are scene singletons).</summary>
		static void Screen(string name, System.Action build)
		{
			Engine.RegisterScene(name, () =>
			{
				// The layer is made before the screen's own objects, so the manager and pool
				// already exist when the builder runs.
				PopupLayer();
				build();
			});
		}

		/// <summary>A scene's GoodPopupManager and PopupCore with the decors and the "Popup" pool of the popup prefabs.</summary>
		static void PopupLayer()
		{
			GameObject root = Build.Obj("PopupManager");
			root.AddComponent<UIPanel>();
			GoodPopupManager manager = root.AddComponent<GoodPopupManager>();
			root.AddComponent<PopupCore>();
			Build.Set(manager, "despawnDelay", 0.05f);
			// Each decor name is also the manager's field name, so Build.Set wires the object to
			// the field of the same name.
			foreach (string decor in new[] { "overlay", "leftDecor", "rightDecor", "topDecor" })
			{
				GameObject go = Build.Obj(decor, root.transform, false);
				Tween(go, "enter", 0.3f, null);
				// The foreach variable is fresh per pass, so each exit callback hands the manager
				// its own decor, not the last one.
				Tween(go, "exit", 0.3f, () => manager.OnTweenOutDecor(go));
				Build.Set(manager, decor, go);
			}
			SpawnPool pool = Build.Add<SpawnPool>("Popup", root.transform);
			pool.poolName = "Popup";
			// The pool is named "Popup" in code as well as by its object name.
			popupPrefabs.ForEach(prefab => pool.AddPrefab(prefab));
		}

		/// <summary>The popup prefabs and the popup samples.</summary>
		public static void Popups()
		{
			// Clearing first keeps a second call from adding every prefab twice.
			popupPrefabs.Clear();
			Pool(Window<GoodPopupWindow>("Generic-1Button", 1));
			Pool(Texts(Window<GoodPopupWindow>("RateUs-Popup", 2), "RATE NOW", "LATER"));
			foreach (string name in new[] { "Generic-2Button", "Generic-2Button_NoPause", "InGameQuit", "GemContinue-Popup" })
			{
				Pool(Window<GoodPopupWindow>(name, 2));
			}
			foreach (string name in new[] { "LevelUp-Popup", "Start-Popup", "NotEnoughCoinsAndGems-Popup" })
			{
				Pool(Window<GoodPopupWindow>(name, 1));
			}
			// The tutorial steps turn its button back on by the name "button-1".
			Pool(Window<GoodPopupWindow>("Tutorial-Popup", 1, 1));
			Pool(Window<GoodPopupError>("error-popup", 1));
			Pool(Window<GoodPopupConfirmation>("confirmation-popup", 2));

			foreach (string name in new[] { "NotEnoughCoins-Popup", "GenericUseGem-Popup", "GenericUseCoinsAndGems-Popup", "GenericUseCoins-Popup" })
			{
				GoodPopupNotEnoughCoins notEnough = Window<GoodPopupNotEnoughCoins>(name, 2);
				notEnough.gem = Build.Label("gem", notEnough.transform);
				Pool(notEnough);
			}
			GoodPopupUnlockArea unlock = Window<GoodPopupUnlockArea>("Unlock-Popup", 2);
			unlock.gem = Build.Label("gem", unlock.transform);
			// The price label keeps the prefab's number when a caller passes no price.
			unlock.Buttons[1].GetComponentInChildren<UILabel>().text = "0";
			Pool(unlock);
			GoodPopupOutfitNotif outfit = Window<GoodPopupOutfitNotif>("OutfitNotif-Popup", 3);
			outfit.outfitLabel = Build.Label("outfit", outfit.transform);
			outfit.outfitName = string.Empty;
			Pool(outfit);

			GoodPopupContinue resume = Window<GoodPopupContinue>("Continue-Popup", 2);
			Build.Set(resume, "waitTime", 5f);
			Build.Set(resume, "gemsLabel", Build.Label("gems", resume.transform));
			Build.Set(resume, "continuePriceLabel", Build.Label("continue-price", resume.transform));
			// The clock's shown text is the label inside the button, starting at "5" to match the
			// five-second waitTime; tapping it calls OnTappedTimer.
			Build.Set(resume, "clockLabel", Build.Button("clock", resume.transform, "5", resume, "OnTappedTimer").GetComponentInChildren<UILabel>());
			Pool(resume);
			GoodPopupResults results = Window<GoodPopupResults>("GameOver-Popup", 2);
			results.score = Build.Label("score", results.transform);
			results.newHighScore = Build.Label("high-score", results.transform);
			Build.Set(results, "coins", Build.Label("coins", results.transform));
			Build.Set(results, "isEnd", true);
			Pool(results);
			foreach (string name in new[] { "Pause-Popup", "Pause-Instant-Popup" })
			{
				GoodPopupPause pause = Window<GoodPopupPause>(name, 2);
				pause.display = Build.Obj("display", pause.transform);
				// The children are copied into a list before reparenting, since moving them
				// changes the hierarchy being walked. GetComponentsInChildren also returns the
				// popup's own transform and deeper ones; the parent check keeps only direct
				// children, so title, body and buttons move under display, and display itself
				// stays put.
				foreach (Transform t in new List<Transform>(pause.GetComponentsInChildren<Transform>()))
				{
					if (t.parent == pause.transform && t != pause.display.transform) t.SetParent(pause.display.transform, false);
				}
				// Made after the move, the countdown stays a direct child of the popup, outside
				// display.
				pause.countdown = Build.Label("countdown", pause.transform);
				pause.countdown.gameObject.SetActive(false);
				Build.Set(pause, "pauseOnShow", false);
				// Resume counts down on the popup, which hides itself after.
				Build.Set(pause, "hideOnButtonPressed", false);
				Pool(pause);
			}
			GoodPopupSettings settings = Window<GoodPopupSettings>("Settings-Popup", 2);
			settings.gameObject.AddComponent<AutoHide>();
			Build.Set(settings, "sfx", Toggle("sfx", settings, "SfxToggle"));
			Build.Set(settings, "bgmx", Toggle("bgm", settings, "BgmxToggle"));
			Texts(settings, "CLOSE", "HOW TO PLAY");
			Pool(settings);

			Pool(InputFields(Window<GoodPopupInput>("input-popup", 1)));
			Pool(Texts(InputFields(Window<GoodPopupInput>("Register-Popup", 1)), "SUBMIT"));
			GoodPopupVerify verify = Texts(InputFields(Window<GoodPopupVerify>("Verify-Popup", 3)), "RESEND CODE", "SUBMIT", "CHANGE NUMBER");
			verify.toggle = Build.Add<UIToggle>("terms-toggle", verify.transform);
			Build.Button("terms-link", verify.transform, "", verify, "OpenLink");
			Pool(verify);

			GoodPopupMysteryBox box = Texts(Window<GoodPopupMysteryBox>("MysteryBox-Popup", 1), "OPEN");
			Animator boxAnimator = Build.Add<Animator>("box", box.transform);
			boxAnimator.AddTransition("playInitAnim", "playInitAnim");
			boxAnimator.AddTransition("playOpenAnim", "playOpenAnim");
			Animator reward = Build.Add<Animator>("reward", box.transform);
			reward.AddTransition("playRewardAnim", "playRewardAnim");
			UIButton okay = Build.Button("continue", box.transform, "", box, "OkayButtonPressed");
			Build.Set(box, "boxAnimator", boxAnimator);
			Build.Set(box, "rewardAnimator", reward);
			Build.Set(box, "rewardSprite", new Sprite[0]);
			Build.Set(box, "continueButton", okay);
			NGUIHideObjects hideOnSpawn = box.gameObject.AddComponent<NGUIHideObjects>();
			Build.Set(hideOnSpawn, "gameObjects", new List<GameObject> { reward.gameObject, okay.gameObject });
			Build.Set(hideOnSpawn, "hideOnSpawned", true);
			// The real-world prize shows only in the ZALVAREX build.
			Build.Label("real-world-prize", box.transform).gameObject.AddComponent<NGUIZalvarexHide>();
			Pool(box);

			// Made without Window, so this popup has no title, body, buttons, enter tween or
			// RegisterPopup.
			GoodPopupLoading loading = Build.Add<GoodPopupLoading>("Loading-Popup");
			Build.Set(loading, "anim", Build.Add<UI2DSpriteAnimation>("spinner", loading.transform));
			Build.Label("loading", loading.transform, "LOADING");
			Pool(loading);

			GameObject note = Build.Obj("Instruction-Notification");
			GoodPopupNotification notification = note.AddComponent<GoodPopupNotification>();
			Build.Set(notification, "bodyLabel", Build.Label("notification", note.transform));
			notification.icon = Build.Add<UISprite>("icon", note.transform);
			// The enter and exit tweens call the notification back on completion, so it learns
			// when it is fully shown or gone.
			Build.Set(notification, "animEnter", Tween(note, "enter", 0.3f, notification.OnCompleteEnter));
			Build.Set(notification, "animExit", Tween(note, "exit", 0.3f, notification.OnCompleteExit));
			Pool(notification);

			// The developer's popup samples (inspector actions), kept beside the manager.
			GameObject samples = Build.Obj("PopupSamples");
			samples.AddComponent<DontDestroy>();
			samples.AddComponent<PopupSampler>().popups = new List<string>();
			samples.AddComponent<PopupController>();
			samples.AddComponent<PopupSample>();
			NGUIHide hide = samples.AddComponent<NGUIHide>();
			Build.Set(hide, "isSelf", false);
			GameObject panel = Build.Label("sample-panel", samples.transform, "SAMPLE PANEL").gameObject;
			panel.SetActive(false);
			Build.Set(hide, "go", panel);
		}

		/// <summary>A window popup: title, body, buttons (button-N, whose first child holds the label) and an enter tween.</summary>
		static T Window<T>(string name, int buttons, int first = 0) where T : GoodPopupWindow
		{
			GameObject go = Build.Obj(name);
			go.AddComponent<RegisterPopup>();
			T popup = go.AddComponent<T>();
			Build.Set(popup, "titleLabel", Build.Label("title", go.transform));
			Build.Set(popup, "bodyLabel", Build.Label("body", go.transform));
			var list = new List<UIButton>();
			// Buttons are named from first up: buttons 2 with first 0 gives "button-0" and
			// "button-1"; buttons 1 with first 1 gives only "button-1".
			for (int i = first; i < first + buttons; i++) list.Add(Build.Button("button-" + i, go.transform));
			Build.Set(popup, "buttons", list);
			// The enter tween only plays when asked (Tween sets autoPlay off) and reports to
			// OnCompleteEnter.
			Build.Set(popup, "animEnter", Tween(go, "enter", 0.3f, popup.OnCompleteEnter));
			return popup;
		}

		/// <summary>The prefab's own button texts, kept where a caller passes none.</summary>
		static T Texts<T>(T popup, params string[] texts) where T : GoodPopupWindow
		{
			// Text i goes to button i, so a call must not pass more texts than the popup has
			// buttons; Verify-Popup has three buttons for its three texts. Buttons given no text
			// keep their label as built.
			for (int i = 0; i < texts.Length; i++) popup.Buttons[i].GetComponentInChildren<UILabel>().text = texts[i];
			return popup;
		}

		static T InputFields<T>(T popup) where T : GoodPopupInput
		{
			// Adds the input field and status line; the Register, Verify and input popups all
			// share these.
			popup.input = Build.Add<UIInput>("input", popup.transform);
			popup.status = Build.Label("status", popup.transform);
			// An input popup stays open on a wrong entry; its callbacks hide it.
			Build.Set(popup, "hideOnButtonPressed", false);
			return popup;
		}

		static UIToggle Toggle(string name, MonoBehaviour target, string method)
		{
			UIToggle toggle = Build.Add<UIToggle>(name, target.transform);
			// EventDelegate.Set replaces any delegates already on onChange, leaving this method as
			// the toggle's only listener.
			EventDelegate.Set(toggle.onChange, new EventDelegate(target, method));
			return toggle;
		}

		/// <summary>A tween that plays when asked; done is its onComplete listener.</summary>
		static DOTweenAnimation Tween(GameObject go, string id, float duration, UnityAction done)
		{
			DOTweenAnimation tween = go.AddComponent<DOTweenAnimation>();
			tween.id = id;
			tween.duration = duration;
			// With autoPlay off the tween waits to be played by its id ("enter" or "exit").
			tween.autoPlay = false;
			if (done != null) tween.onComplete.AddListener(done);
			return tween;
		}

		static void Pool(Component popup)
		{
			// Only the prefab copy's transform is kept; the next PopupLayer adds it to that
			// scene's pool.
			popupPrefabs.Add(Engine.AsPrefab(popup.gameObject).transform);
		}
	}
}
