using ParticlePlayground;
using PathologicalGames;
using Rotorz.Demos.HatGuyDemo;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The test and demo scenes: one per demo script, only as far as their code reaches; FbLogin logs in on load.</summary>
		static partial void RegisterDemos(HostOptions options)
		{
			Engine.RegisterScene("TestBackground", TestBackground);
			Engine.RegisterScene("TestParticles", TestParticles);
			Engine.RegisterScene("TestAnim", TestAnim);
			Engine.RegisterScene("HatGuy", HatGuy);
			Engine.RegisterScene("FbLogin", () => Build.Add<FbLogin>("FbLogin"));
		}

		/// <summary>The background stacks of one environment: a base piece, back pieces (no cap) and front pieces (capped at their two).</summary>
		public static void TestBackground()
		{
			Build.Camera("Main Camera");
			TestBackground test = Build.Add<TestBackground>("TestBackground");
			test.bgPool = Build.Add<SpawnPool>("BGPool", test.transform);
			foreach (string piece in new[] { "CityBase", "CityBG", "CityFG" })
			{
				GameObject prefab = Build.Obj(piece);
				prefab.AddComponent<Background>();
				test.bgPool.AddPrefab(Engine.AsPrefab(prefab).transform);
			}
			test.allBGData = new[]
			{
				new BGData
				{
					name = "City", baseBgName = "CityBase", bgPrefabNames = new[] { "CityBG", "CityFG" },
					initialLocations = new[] { 0f, 5f }, initialSpawnCount = new[] { 3, 2 }, zDepths = new[] { 10f, 5f },
					yIncrements = new[] { 20f, 10f }, maxCount = new[] { -1, 2 },
				},
			};
		}

		/// <summary>The FX pool with the coin effect (particles and its death timer).</summary>
		public static void TestParticles()
		{
			TestParticles test = Build.Add<TestParticles>("TestParticles");
			test.fxPool = Build.Add<SpawnPool>("FXPool", test.transform);
			GameObject fx = Build.Obj("eop_coin_collected(blue_with_white)");
			fx.AddComponent<PlaygroundParticlesC>();
			fx.AddComponent<ParticleDeathTimer>().despawnTime = 1f;
			test.fxPool.AddPrefab(Engine.AsPrefab(fx).transform);
		}

		/// <summary>The empress animation, whose clip ends with the EmpressAnimOver event.</summary>
		public static void TestAnim()
		{
			GameObject go = Build.Obj("Empress");
			go.AddComponent<TestAnim>();
			Animator animator = go.AddComponent<Animator>();
			animator.AddEvent("Empress", 1f, "EmpressAnimOver");
			// The controller's default state.
			animator.Play("Empress", 0, 0f);
		}

		/// <summary>The hat guy (a falling body tagged Player) above a diamond, and the touch button.</summary>
		public static void HatGuy()
		{
			Build.Camera("Main Camera");
			GameObject guy = Build.Obj("HatGuy");
			guy.tag = "Player";
			guy.transform.position = new Vector3(0, 2, 0);
			guy.AddComponent<BoxCollider>();
			guy.AddComponent<Rigidbody>();
			GameObject diamond = Build.Obj("Diamond");
			diamond.AddComponent<SphereCollider>().isTrigger = true;
			diamond.AddComponent<HatGuyDiamond>();
			Build.Add<HatGuyTouchButton>("TouchButton");
		}
	}
}
