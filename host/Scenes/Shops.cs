using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void RegisterShops(HostOptions options)
		{
			Screen("PowerUp", PowerUp);
			Screen("Upgrade", Upgrade);
			Screen("Costume", Costume);
		}

		/// <summary>The power-up screen: booster and multiplier rows, power-up counts, back and Play.</summary>
		public static void PowerUp()
		{
			GameObject root = Build.Obj("PowerUp");
			root.AddComponent<AudioAdapter>();
			root.AddComponent<Booster>().config = Resources.Load<BoosterConfig>("BoosterConfig");
			Items(root, BoostItem(), PowerupItem());
			// PowerupListener tells the rows apart by name: the booster row's holds "booster".
			foreach (string group in new[] { "Booster", "Multiplier" })
			{
				BoosterGroupDisplay row = Build.Add<BoosterGroupDisplay>(group, root.transform);
				Build.Set(row, "groupId", group);
				Build.Set(row, "displays", new List<BoosterItemDisplay>());
				Build.Set(row, "grid", row.gameObject.AddComponent<UIGrid>());
			}
			// A slot per power-up, named as its count's PlayerPrefs key.
			PowerupGroupDisplay counts = Build.Add<PowerupGroupDisplay>("Powerups", root.transform);
			counts.config = Resources.Load<PowerupConfig>("PowerupConfig");
			counts.display = new List<PowerupDisplayItem>();
			counts.position = counts.config.powerupItem.Select(p => Build.Obj(p.itemName, counts.transform).transform).ToList();

			PowerupListener listener = root.AddComponent<PowerupListener>();
			GameObject glow = Build.Obj("play-glow", root.transform);
			listener.playDoTween = new[] { glow.AddComponent<DOTweenAnimation>() };
			listener.voPlay = new[] { "VO_Play" };
			// The tutorial turns the play button's collider back on by the name "Play".
			Build.Button("Play", root.transform, "PLAY", listener, "PlayGame");
			Build.Button("back", root.transform, "BACK", listener, "BackToAreaSelect");
		}

		/// <summary>The upgrade screen: a row per power-up with its level pips and price button.</summary>
		public static void Upgrade()
		{
			GameObject root = Build.Obj("Upgrade");
			root.AddComponent<AudioAdapter>();
			root.AddComponent<global::Upgrade>().config = Resources.Load<UpgradeConfig>("UpgradeConfig");
			Items(root, UpgradeItem());
			UpgradeGroupDisplay rows = Build.Add<UpgradeGroupDisplay>("upgrade-rows", root.transform);
			Build.Set(rows, "groupId", "UpgradeItem");
			Build.Set(rows, "displays", new List<UpgradeItemDisplay>());
			Build.Set(rows, "grid", rows.gameObject.AddComponent<UIGrid>());
			rows.voUpgrade = "VO_Upgrade";
			Build.Set(root.AddComponent<UpgradePage>(), "upgradeGroup", rows);
		}

		/// <summary>The costume screen: a card per costume, centred one at a time, and the partner-game link.</summary>
		public static void Costume()
		{
			GameObject root = Build.Obj("Costume");
			root.AddComponent<AudioAdapter>();
			root.AddComponent<global::Costume>().config = Resources.Load<CostumeConfig>("CostumeConfig");
			root.AddComponent<CrossPromotions>();
			Items(root, CostumeItem());
			CostumeGroupDisplay cards = Build.Add<CostumeGroupDisplay>("costume-cards", root.transform);
			Build.Set(cards, "groupId", "Costume");
			Build.Set(cards, "displays", new List<CostumeItemDisplay>());
			Build.Set(cards, "grid", cards.gameObject.AddComponent<UIGrid>());
			cards.gameObject.AddComponent<DOTweenAnimation>().autoPlay = false;
			Build.Set(cards, "childOnCenter", cards.gameObject.AddComponent<UICenterOnChild>());
			cards.voCostume = new[] { "VO_Costume" };
			Build.Set(root.AddComponent<CostumePage>(), "upgradeGroup", cards);
		}

		/// <summary>The screen's "Items" pool holding its item prefabs.</summary>
		static void Items(GameObject root, params GameObject[] prefabs)
		{
			SpawnPool pool = Build.Add<SpawnPool>("Items", root.transform);
			foreach (GameObject prefab in prefabs) pool.AddPrefab(prefab.transform);
		}

		/// <summary>A booster or multiplier card: icon, glow, count, and the buy button holding "buy-container" (price) and "equip".</summary>
		static GameObject BoostItem()
		{
			GameObject go = Build.Obj("BoostItem");
			BoosterItemDisplay item = go.AddComponent<BoosterItemDisplay>();
			item.icon = Build.Add<UISprite>("icon", go.transform);
			item.icon.gameObject.AddComponent<DOTweenAnimation>().autoPlay = false;
			item.glow = Build.Obj("glow", go.transform, false);
			item.counterbutton = Build.Add<UIButton>("counter", go.transform);
			item.counter = Build.Label("count", item.counterbutton.transform);
			// The tutorial keeps the collider of a button whose parent is the card "Booster00".
			item.buyButton = Build.Add<UIButton>("buy", go.transform);
			item.buyButton.gameObject.AddComponent<BoxCollider>();
			Build.Label("price", Build.Obj("buy-container", item.buyButton.transform).transform);
			Build.Label("equip", item.buyButton.transform);
			return Engine.AsPrefab(go);
		}

		/// <summary>A power-up tile, a button as a whole: price, icon and count.</summary>
		static GameObject PowerupItem()
		{
			GameObject go = Build.Obj("Powerup");
			PowerupDisplayItem item = go.AddComponent<PowerupDisplayItem>();
			item.buyButton = go.AddComponent<UIButton>();
			go.AddComponent<BoxCollider>();
			// The first label under the button is its price.
			Build.Label("price", go.transform);
			item.icon = Build.Add<UISprite>("icon", go.transform);
			item.itemCount = Build.Label("count", go.transform);
			return Engine.AsPrefab(go);
		}

		/// <summary>An upgrade row: icon, title, description, lock, five level pips and the price button.</summary>
		static GameObject UpgradeItem()
		{
			GameObject go = Build.Obj("UpgradeItem");
			UpgradeItemDisplay item = go.AddComponent<UpgradeItemDisplay>();
			item.icon = Build.Add<UISprite>("icon", go.transform);
			item.upgradeLabel = Build.Label("title", go.transform);
			item.description = Build.Label("description", go.transform);
			item.lockIcon = Build.Add<UISprite>("lock", go.transform);
			item.lockIcon.spriteName = "lock";
			item.itemCountParent = Build.Obj("pips", go.transform);
			item.itemCount = Enumerable.Range(1, 5).Select(i => Build.Add<UISprite>("pip", item.itemCountParent.transform)).ToList();
			item.priceButton = Build.Button("price", go.transform, "UNLOCK");
			item.price = item.priceButton.GetComponentInChildren<UILabel>();
			return Engine.AsPrefab(go);
		}

		/// <summary>A costume card: the four outfits (hidden), hair and body, ambient, name, description panel and the button.</summary>
		static GameObject CostumeItem()
		{
			GameObject go = Build.Obj("CostumeItem");
			CostumeItemDisplay item = go.AddComponent<CostumeItemDisplay>();
			item.costumes = Areas.Select(a => Build.Add<MeshRenderer>(a, go.transform).gameObject).ToArray();
			foreach (GameObject outfit in item.costumes) outfit.SetActive(false);
			item.hair = Build.Add<MeshRenderer>("hair", go.transform);
			item.body = Build.Add<MeshRenderer>("body", go.transform);
			item.screenAmbient = Build.Obj("ambient", go.transform);
			item.costumeName = Build.Label("costume-name", go.transform);
			item.descriptionPanel = Build.Obj("description-panel", go.transform, false);
			item.description = Build.Label("description", item.descriptionPanel.transform);
			item.button = Build.Button("button", go.transform);
			item.button.gameObject.AddComponent<UISprite>();
			item.buttonLabel = item.button.GetComponentInChildren<UILabel>();
			return Engine.AsPrefab(go);
		}
	}
}
