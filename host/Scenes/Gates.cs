using System.Collections.Generic;
using HutongGames.PlayMaker;
using PathologicalGames;
using ShockUI;
using Subscription;
using Subscription.Playmaker.Actions;
using Subscription.Tools;
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
	public static partial class Scenes
	{
		static partial void RegisterGates(HostOptions options)
		{
			Screen("Bulletin", Bulletin);
		}

		/// <summary>ShockUI's notification manager and the pool of its popups and cover, kept through every scene.</summary>
		static partial void PersistentGates(HostOptions options)
		{
			GameObject root = Build.Obj("ShockUI");
			root.AddComponent<DontDestroy>();
			ShockNotificationManager manager = root.AddComponent<ShockNotificationManager>();
			SpawnPool pool = Build.Add<SpawnPool>("ShockUIPool", root.transform);
			Build.Set(manager, "pool", pool);
			pool.AddPrefab(RegisterNotification());
			pool.AddPrefab(MysteryBoxNotification());
			ShockNotification cover = Build.Add<ShockNotification>("Loading");
			Build.Label("loading-text", cover.transform, "LOADING");
			pool.AddPrefab(Engine.AsPrefab(cover.gameObject).transform);
		}

		static ShockNotification Notification(string name, string heading = "")
		{
			ShockNotification notification = Build.Add<ShockNotification>(name);
			Build.Set(notification, "title", Build.Label("heading", notification.transform, heading));
			Build.Set(notification, "body", Build.Label("message", notification.transform));
			return notification;
		}

		/// <summary>The register gate's popup: the number field, its status line and the submit button.</summary>
		static Transform RegisterNotification()
		{
			ShockNotification register = Notification("Register");
			ShockForm form = register.gameObject.AddComponent<ShockForm>();
			Build.Add<UIInput>("MobileNumber", register.transform);
			Build.Set(form, "status", Build.Label("form-status", register.transform));
			Build.Button("submit", register.transform, "SUBMIT", register, "OnButton");
			return Engine.AsPrefab(register.gameObject).transform;
		}

		/// <summary>
		/// The mystery box popup: the box (its animator and the shine behind it), the tap button, the reward roots, and the
		/// message with the button that closes it. Its FSM hands the tap to the reward; the player's profile takes the prize.
		/// </summary>
		static Transform MysteryBoxNotification()
		{
			ShockNotification box = Notification("MysteryBox", "MYSTERY BOX");
			GameObject go = box.gameObject;
			Transform container = Build.Obj("Container", go.transform).transform;
			NGUIHide shine = Build.Add<NGUIHide>("Shine", container);
			Animator animator = Build.Add<Animator>("box", container);
			animator.AddTransition("Opening", "Opening");
			animator.AddTransition("Open", "Open");
			UIButton tap = Build.Button("tap", go.transform, "TAP TO OPEN");

			MysteryBoxReward reward = Build.Add<MysteryBoxReward>("reward", go.transform);
			var hidden = new List<GameObject>();
			foreach (string root in new[] { "gold", "boost5Sec", "boost8Sec", "multiplierx15", "multiplierx20", "generic", "zalvarex" })
			{
				GameObject r = Build.Obj(root, reward.transform, false);
				Build.Set(reward, root.StartsWith("multiplier") ? root + "Root" : root + "AnimRoot", r.transform);
				hidden.Add(r);
			}
			Build.Set(reward, "zalvarexTexture", Build.Add<UITexture>("prize-image", reward.transform));
			GameObject info = Build.Obj("info", go.transform, false);
			hidden.Add(info);
			Build.Set(reward, "message", Build.Label("reward-message", info.transform));
			Build.Set(reward, "showDelay", 0.5f);
			Build.Set(reward, "infoDelay", 1f);
			// The shine shows as the reward appears; the message and the close button once it is told.
			reward.OnAppear = Event(shine.Show);
			reward.OnInfo = Event(info.AddComponent<NGUIHide>().Show);
			NGUIHideObjects hideOnSpawn = go.AddComponent<NGUIHideObjects>();
			Build.Set(hideOnSpawn, "gameObjects", hidden);
			Build.Set(hideOnSpawn, "hideOnSpawned", true);

			MysteryBoxAdapterBase adapter = go.AddComponent<MysteryBoxAdapterBase>();
			go.AddComponent<ProfileAdapter>();
			PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
			fsm.AddState("Closed");
			fsm.AddState("Reward", new RealWorldRewardGate());
			fsm.AddState("Opened");
			fsm.AddTransition("Closed", "TAPPED", "Reward");
			fsm.AddTransition("Reward", "FINISHED", "Opened");
			Build.Set(adapter, "fsm", fsm);
			Build.Set(adapter, "tapButton", tap);
			Build.Set(adapter, "boxAnimationRoot", container);
			Build.Set(adapter, "config", Resources.Load<InGameRewardConfig>("InGameRewardConfig"));
			Build.Set(adapter, "rewarder", reward);
			adapter.OnTapped = Event(tap.gameObject.AddComponent<NGUIHide>().Hide);
			// Closing credits the prize, then tells the popup's caller.
			UIButton ok = Build.Button("ok", info.transform, "OKAY", adapter, "OnInGameReward");
			ok.onClick.Add(new EventDelegate(box, "OnButton"));
			return Engine.AsPrefab(go).transform;
		}

		static UnityEvent Event(UnityAction call)
		{
			var e = new UnityEvent();
			e.AddListener(call);
			return e;
		}

		/// <summary>
		/// Area select's subscription flow: the switch opens it by the settings and the location, else the offline flow.
		/// Its FSM: the register gate, the bulletin check (which marks a new bulletin fresh for the bar's alert), the saved
		/// game and the Facebook gate. The bulletin board takes a failed check; the profile takes the save.
		/// </summary>
		static void SubscriptionGates()
		{
			GameObject root = Build.Obj("SubscriptionFlow");
			SubscriptionFlowSwitch flowSwitch = root.AddComponent<SubscriptionFlowSwitch>();
			GameObject offline = Build.Obj("offline-flow", root.transform, false);
			GameObject flow = Build.Obj("subscription-flow", root.transform, false);
			Build.Set(flowSwitch, "offlineFlow", offline.transform);
			Build.Set(flowSwitch, "subscriptionFlow", flow.transform);
			Build.Set(flowSwitch, "isStartOnAwake", true);
			flow.AddComponent<ProfileAdapter>();
			BulletinBoard(flow);
			Chain(flow.AddComponent<PlayMakerFSM>(), ("Register", new OpenRegisterGate()), ("Bulletin", new OpenBulletinGate { isSample = false, isCallInterface = false }),
				("Save", new LoadSaveGate()), ("Facebook", new FacebookLoggedInGate()), ("Done", null));
		}

		/// <summary>The bulletin screen: its FSM opens the board, whose own FSM loads the server's bulletin into it.</summary>
		public static void Bulletin()
		{
			GameObject root = Build.Obj("Bulletin");
			root.AddComponent<AudioAdapter>();
			SubscriptionFlowSwitch flowSwitch = root.AddComponent<SubscriptionFlowSwitch>();
			GameObject board = Build.Obj("bulletin-board", root.transform, false);
			Build.Set(flowSwitch, "subscriptionFlow", board.transform);
			Chain(root.AddComponent<PlayMakerFSM>(), ("Open", new EnableSubscriptionFlow { isEnabled = true }));
			BulletinBoard(board);
			Build.Label("bulletin-link-label", board.transform.Find("bulletin-link"), "MORE INFO");
			Chain(board.AddComponent<PlayMakerFSM>(), ("Load", new OpenBulletinGate { isSample = false, isCallInterface = true }), ("Shown", null));
		}

		/// <summary>A bulletin controller with its image (a default one) and its link.</summary>
		static void BulletinBoard(GameObject go)
		{
			ImageLoader loader = go.AddComponent<ImageLoader>();
			Build.Set(loader, "texure", Build.Add<UITexture>("bulletin-image", go.transform));
			Build.Set(loader, "defaultImage", new Texture2D(1, 1) { name = "default-bulletin" });
			UILabel loading = Build.Label("bulletin-loading", go.transform, "LOADING");
			loading.gameObject.SetActive(false);
			Build.Set(loader, "loadingIndicator", loading.transform);
			ShockHyperlink link = Build.Add<ShockHyperlink>("bulletin-link", go.transform);
			BulletinController controller = go.AddComponent<BulletinController>();
			Build.Set(controller, "loader", loader);
			Build.Set(controller, "hyperlink", link);
		}

		/// <summary>States in order, each going on to the next when its actions finish.</summary>
		static void Chain(PlayMakerFSM fsm, params (string name, FsmStateAction action)[] states)
		{
			for (int i = 0; i < states.Length; i++)
			{
				fsm.AddState(states[i].name, states[i].action == null ? new FsmStateAction[0] : new[] { states[i].action });
				if (i > 0) fsm.AddTransition(states[i - 1].name, "FINISHED", states[i].name);
			}
		}

		/// <summary>The bar's alert on the bulletin button, kept in step with a fresh bulletin.</summary>
		static void BulletinAlert(GameObject window, UIButton bulletin)
		{
			UISprite alert = Build.Add<UISprite>("bulletin-alert", bulletin.transform);
			alert.spriteName = "exclamation";
			Build.Set(window.AddComponent<BulletinAlertShow>(), "alertIndicator", alert.transform);
		}
	}
}
