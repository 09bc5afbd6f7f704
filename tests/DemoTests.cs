/*
 * Loads the demo scenes on the game host and checks them through pooled objects, the log and touch
 * input. Heights collects the y positions of the active clones of one prefab in ascending order.
 * Piece picks the one active clone at a given height. Despawns and refills are therefore read as
 * changes in those height lists.
 */
using System.Linq;
using Host;
using ParticlePlayground;
using Rotorz.Demos.HatGuyDemo;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class DemoTests : HostTest
	{
		// The heights of the active pool pieces of that prefab, lowest first.
		static float[] Heights(string prefab)
		{
			return Engine.AllObjects.Where(g => g.activeInHierarchy && g.name == prefab + "(Clone)").Select(g => g.transform.position.y).OrderBy(y => y).ToArray();
		}

		static Background Piece(string prefab, float y)
		{
			// Single fails the test unless exactly one active clone of the prefab sits at exactly
			// that height.
			return Engine.AllObjects.Single(g => g.activeInHierarchy && g.name == prefab + "(Clone)" && g.transform.position.y == y).GetComponent<Background>();
		}

		[Fact]
		public void EachDemoDoesWhatItsCodeSays()
		{
			StartHost();
			host.Run("load TestBackground City");
			host.Run("wait 0.1");
			Assert.Equal(new[] { 0f }, Heights("CityBase"));
			Assert.Equal(new[] { 20f, 40f }, Heights("CityBG"));
			Assert.Equal(new[] { 5f, 15f }, Heights("CityFG"));
			// Nothing in the scene calls DespawnBG (Background.bd is a BackgroundDespawner): the test does.
			Object.FindObjectOfType<TestBackground>().DespawnBG(Piece("CityBG", 20));
			host.Run("wait 0.1");
			// Despawning the piece at 20 removes it and adds a refill above the highest piece, so
			// 20, 40 becomes 40, 60.
			Assert.Equal(new[] { 40f, 60f }, Heights("CityBG"));

			host.Run("load TestParticles");
			host.Run("key I");
			Assert.Contains("should emit", host.Log);
			PlaygroundParticlesC fx = Object.FindObjectOfType<PlaygroundParticlesC>();
			Assert.True(fx.emit);
			Assert.Equal(Object.FindObjectOfType<TestParticles>().fxPool, fx.GetComponent<ParticleDeathTimer>().fxPool);
			host.Run("wait 1.1");
			Assert.Null(Object.FindObjectOfType<PlaygroundParticlesC>());

			host.Run("load TestAnim");
			Assert.DoesNotContain("empress anim over called", host.Log);
			host.Run("wait 1.1");
			Assert.Contains("empress anim over called", host.Log);

			host.Run("load HatGuy");
			Assert.NotNull(host.Find("Diamond"));
			HatGuyTouchButton button = Object.FindObjectOfType<HatGuyTouchButton>();
			host.Run("touch 0.75 0.5");
			// A touch on the right half sets both flags. Half a second later the down flag has
			// cleared, while pressed holds until the release.
			Assert.True(button.isButtonDown && button.isPressed);
			host.Run("wait 0.5");
			Assert.True(!button.isButtonDown && button.isPressed);
			host.Run("release");
			host.Run("wait 0.1");
			Assert.False(button.isButtonDown || button.isPressed);
			Assert.Null(host.Find("Diamond"));
		}

		[Fact]
		public void CappedPiecesGoWithoutARefillOthersRefillAndMovedPiecesKeepTheirDepth()
		{
			StartHost();
			host.Run("load TestBackground");
			host.Run("wait 0.1");
			TestBackground test = Object.FindObjectOfType<TestBackground>();
			Background back = Piece("CityBG", 20);
			back.MoveBackground(2);
			Assert.Equal(10f, back.transform.position.z);
			// The front pieces are at their cap: no refill, and the piece goes.
			test.DespawnBG(Piece("CityFG", 5));
			Assert.Equal(new[] { 15f }, Heights("CityFG"));
			// The base piece matches no type: it goes without a refill.
			test.DespawnBG(Piece("CityBase", 0));
			Assert.Empty(Heights("CityBase"));
			Assert.Equal(new[] { 20f, 40f }, Heights("CityBG"));
			// A piece the pool did not spawn still refills its type, and is destroyed.
			Background loose = new GameObject("CityBG(Clone)").AddComponent<Background>();
			test.DespawnBG(loose);
			host.Run("wait 0.1");
			// UnityEngine.Object's equality treats a destroyed component as null, so this checks
			// that the loose piece was destroyed.
			Assert.True(loose == null);
			Assert.Equal(new[] { 20f, 40f, 60f }, Heights("CityBG"));
		}

		[Fact]
		public void OnlyThePlayerTakesTheDiamondAndOnlyTheRightHalfPresses()
		{
			StartHost();
			// This builder is registered under the same name, so it is what load HatGuy runs in
			// this test: the usual scene with HatGuy untagged.
			Engine.RegisterScene("HatGuy", () =>
			{
				Scenes.HatGuy();
				GameObject.Find("HatGuy").tag = "Untagged";
			});
			host.Run("load HatGuy");
			// 0.25 is on the left half of the screen, so this touch presses nothing.
			host.Run("touch 0.25 0.5");
			HatGuyTouchButton button = Object.FindObjectOfType<HatGuyTouchButton>();
			Assert.False(button.isButtonDown || button.isPressed);
			host.Run("wait 1");
			// Within a second HatGuy has dropped below -1, yet the Diamond is still there, because
			// the untagged object does not take it.
			Assert.True(GameObject.Find("HatGuy").transform.position.y < -1);
			Assert.NotNull(host.Find("Diamond"));
		}
	}
}
