/*
 * Checks the popup system: GoodPopupManager and PopupCore show one window at a time with optional
 * overlay and side decors, hide it after a delay, report its end and reuse pooled objects. Tests
 * open popups by calling sampler and controller methods through the host or PopupCore directly,
 * press buttons, wait, and check the screen text, the log lines the callbacks write and which
 * named objects exist. Further tests cover price buttons against the player's gems, registration
 * input, timed notifications and loading, the end screen's collider, the continue clock and
 * show-hide helpers.
 */
using System.Collections.Generic;
using System.Linq;
using Elnovex;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PopupTests : HostTest
	{
		static GoodPopupManager Manager { get { return GoodPopupManager.instance; } }

		/// <summary>
		/// Matches a whole log line, not part of one.
		/// </summary>
		bool Logged(string line) { return host.Log.Contains(line); }

		bool Showing(string name) { return host.Find(name) != null; }

		/// <summary>
		/// Sets and saves gems on the scene's PlayerDataAdapter, so a scene holding one must be
		/// loaded first.
		/// </summary>
		void Gems(int gems)
		{
			var data = Object.FindObjectOfType<PlayerDataAdapter>();
			data.Gems = gems;
			data.Save();
		}

		[Fact]
		public void SamplerPopupsOpenWithTheirTextsReportTheButtonAndHide()
		{
			StartHost();
			host.Run("call PopupSampler.ShowGameOver");
			string screen = host.Run("show");
			Assert.Contains("popup: GameOver-Popup", screen);
			Assert.Contains("label title: Game Over", screen);
			Assert.Contains("label button-0-label: Play Again", screen);
			Assert.Contains("label button-1-label: Main Menu", screen);
			Assert.True(Logged("popup started : GameOver-Popup"));

			host.Run("click button-1");
			// The button reports its index but leaves the popup up until HidePopup.
			Assert.True(Logged("buttonCallback: 1"));
			host.Run("call PopupCore.HidePopup");
			host.Run("wait 1");
			Assert.DoesNotContain("popup:", host.Run("show"));
			Assert.True(Logged("popup ended : GameOver-Popup"));

			// Settings: the toggles reach the audio settings; Escape hides it.
			host.Run("call PopupSampler.Settings");
			host.Run("toggle sfx");
			// The sfx toggle reaches the AudioController's setting.
			Assert.False(Object.FindObjectOfType<AudioController>().sfxSetting);
			host.Run("key Escape");
			host.Run("wait 0.5");
			Assert.DoesNotContain("popup:", host.Run("show"));
		}

		[Fact]
		public void OneWindowAtATimeHiddenAfterTheDelayAndEndedWhenTheDecorsAreOut()
		{
			StartHost();
			var ended = new List<string>();
			// Kept in a variable so the same handler can be removed at the end, since the event is
			// reached through the type and outlives the test.
			GoodPopupManager.PopupEndedDelegate onEnded = ended.Add;
			GoodPopupManager.OnPopupEnded += onEnded;
			PopupCore.instance.ShowGeneric1ButtonPopup("A", "first", "OK", i => Debug.Log("a " + i), new List<PopupDecors> { PopupDecors.Overlay, PopupDecors.Left, PopupDecors.Top });
			PopupCore.instance.ShowGeneric2ButtonPopup("B", "second", "Y", "N", i => Debug.Log("b " + i), null);
			host.Run("wait 0.1");
			// The second popup does not replace the first while it shows.
			Assert.Equal("Generic-1Button", Manager.currentPopup.name);
			Assert.True(Showing("leftDecor") && Showing("topDecor") && Showing("overlay"));
			// Only the decors asked for appear.
			Assert.False(Showing("rightDecor"));
			// A press hides the window: let go at once, despawned after the delay.
			host.Run("click button-0");
			Assert.True(Logged("a 0"));
			Assert.False(Manager.HasActivePopup);
			// Still there at 0.02 s and despawned by 0.12 s, while the overlay stays until the
			// decors have tweened out.
			host.Run("wait 0.02");
			Assert.True(Showing("Generic-1Button"));
			host.Run("wait 0.1");
			Assert.False(Showing("Generic-1Button"));
			Assert.True(Showing("overlay"));
			Assert.Empty(ended);
			// By 0.52 s after the press the overlay and decors are gone.
			host.Run("wait 0.4");
			Assert.False(Showing("overlay") || Showing("leftDecor") || Showing("topDecor"));
			// Each decor that ends raises the event; the name goes with the first only.
			Assert.Equal(new[] { "Generic-1Button", "", "" }, ended);

			// The pooled decors tween out again for the next popup.
			PopupCore.instance.ShowGeneric2ButtonPopup("C", "third", "Y", "N", null, null);
			host.Run("wait 0.1");
			Manager.HidePopup();
			host.Run("wait 1");
			// The second popup's end carries its name.
			Assert.Equal("Generic-2Button", ended.Last());
			Assert.False(Showing("overlay"));

			// A popup shown while the decors tween out keeps them: the exit tween is rewound.
			PopupCore.instance.ShowGeneric2ButtonPopup("C", "third", "Y", "N", null, null);
			host.Run("wait 0.25");
			Manager.HidePopup();
			host.Run("wait 0.25");
			PopupCore.instance.ShowGeneric1ButtonPopup("D", "fourth", "OK", null, new List<PopupDecors> { PopupDecors.Overlay });
			host.Run("wait 1");
			Assert.True(Showing("overlay"));
			Assert.Equal(4, ended.Count);
			Assert.Contains("label body: fourth", host.Run("show"));
			GoodPopupManager.OnPopupEnded -= onEnded;
		}

		[Fact]
		public void PriceButtonsNeedTheGemsOnTheirLabel()
		{
			StartHost();
			// The price popups are area select's and the shops' (the player data lives with their bar).
			PlayerPrefs.SetInt(PrefsKeyNames.GAME_SCREEN_FIRST_RUN, 1);
			host.Run("load Loader(AreaSelect)");
			host.Run("wait 0.5");
			Gems(4);
			// Four gems under a price of 5 disable the buy button; five enable it.
			PopupCore.instance.ShowUnlockArea("SAFARI", "Earn", "5", null);
			host.Run("wait 0.1");
			Assert.Contains("button button-1 (disabled)", host.Run("show"));
			Manager.HidePopup();
			host.Run("wait 0.5");

			Gems(5);
			PopupCore.instance.ShowUnlockArea("SAFARI", "Earn", "5", null);
			host.Run("wait 0.1");
			Assert.DoesNotContain("button button-1 (disabled)", host.Run("show"));
			Manager.HidePopup();
			host.Run("wait 0.5");

			// With 5 gems a price of 6 disables it.
			PopupCore.instance.ShowNotEnough("Not enough coins!", "buy missing coins?", "6", null);
			Assert.Contains("button button-1 (disabled)", host.Run("show"));
			Manager.HidePopup();
			host.Run("wait 0.5");
			// "OK" holds no price: the coins popup leaves its button alone.
			PopupCore.instance.ShowBuyUsingCoins("Buy?", "OK", null);
			Assert.DoesNotContain("button button-1 (disabled)", host.Run("show"));
			Manager.HidePopup();
			host.Run("wait 0.5");
			// The outfit popup puts its price on button-2; button-1 stays enabled.
			PopupCore.instance.ShowOutfitNotif("Get Safari Outfit?", "Play", "Play", "6", null);
			string screen = host.Run("show");
			Assert.Contains("button button-2 (disabled)", screen);
			Assert.DoesNotContain("button button-1 (disabled)", screen);
		}

		[Fact]
		public void RegistrationInputAndVerificationToggleReachTheirCallbacks()
		{
			StartHost();
			host.Run("call PopupController.OnClickPopupRegistration");
			// Ten digits: the input is logged but reported invalid; eleven open the verify popup.
			host.Run("type input 0917123456");
			host.Run("click button-0");
			Assert.True(Logged("input: 0917123456"));
			Assert.Contains("label status: Invalid Input", host.Run("show"));

			host.Run("type input 09171234567");
			host.Run("click button-0");
			string screen = host.Run("show");
			Assert.Contains("popup: Verify-Popup", screen);
			host.Run("type input 1234");
			// Typing the code sets the status label.
			Assert.Contains("label status: button-pressed", host.Run("show"));
			host.Run("toggle terms-toggle");
			Assert.True(Logged("toggle: True"));
			host.Run("click button-1");
			Assert.True(Logged("button: 1"));
			// Button-1 closes the verify popup.
			Assert.DoesNotContain("popup:", host.Run("show"));
		}

		[Fact]
		public void NotificationsDropWhileOneShowsAndLoadingShowsOnce()
		{
			StartHost();
			PopupCore.instance.ShowInstructionNotification("first", 1f);
			// Shown while the first is up, the second is dropped.
			PopupCore.instance.ShowInstructionNotification("second", 1f);
			string screen = host.Run("show");
			Assert.Contains("label notification: first", screen);
			Assert.DoesNotContain("second", screen);
			host.Run("wait 1.1");
			// Still timed 1.1 s after a 1 s notification, gone by 1.4 s.
			Assert.True(Manager.HasTimedPopup);
			host.Run("wait 0.3");
			Assert.False(Manager.HasTimedPopup);
			Assert.DoesNotContain("notification", host.Run("show"));
			// The pooled one comes back and hides again.
			PopupCore.instance.ShowInstructionNotification("third", 0.5f);
			Assert.Contains("label notification: third", host.Run("show"));
			host.Run("wait 1");
			Assert.False(Manager.HasTimedPopup);

			host.Run("call PopupSampler.ShowLoading");
			// A second ShowLoading while one is up adds no second label.
			host.Run("call PopupSampler.ShowLoading");
			Assert.Single(host.Run("show").Split('\n'), l => l.StartsWith("label loading"));
			Assert.True(Showing("overlay"));
			host.Run("call PopupSampler.HideLoading");
			// HideLoading removes the loading popup and its overlay.
			Assert.DoesNotContain("LOADING", host.Run("show"));
			Assert.False(Showing("overlay"));

			// A window shown over the loading popup leaves it for HideLoading, and keeps its own overlay.
			host.Run("call PopupSampler.ShowLoading");
			host.Run("call PopupSampler.ShowGenericPopup2");
			host.Run("call PopupSampler.HideLoading");
			Assert.DoesNotContain("LOADING", host.Run("show"));
			Assert.True(Showing("overlay"));
		}

		[Fact]
		public void EndScreenTurnsItsBigColliderBackOnAfterASecond()
		{
			StartHost();
			// No scene holds the end screen: built here with the objects its fields take.
			GameObject go = new GameObject("EndScreen-Popup");
			// Built inactive so the component wakes only after its fields are set.
			go.SetActive(false);
			GoodPopupEndScreen end = go.AddComponent<GoodPopupEndScreen>();
			end.bigCollider = new GameObject("big-collider");
			end.alden = new GameObject("alden");
			go.SetActive(true);
			host.Run("wait 0.5");
			// The collider is off at 0.5 s and back on by 1.1 s.
			Assert.False(end.bigCollider.activeSelf);
			host.Run("wait 0.6");
			Assert.True(end.bigCollider.activeSelf);
		}

		[Fact]
		public void ContinueClockCountsDownTapsTakeTimeOffAndClosesAtZero()
		{
			StartHost();
			host.Run("call PopupController.ShowContinue");
			host.Run("wait 1.5");
			// The clock shows 5 at 1.5 s and 4 at 2 s.
			Assert.Contains("label clock-label: 5", host.Run("show"));
			host.Run("wait 0.5");
			Assert.Contains("label clock-label: 4", host.Run("show"));
			// The tap takes half a second off: it ends before 5.8 s.
			host.Run("click clock");
			// Not closed 5 s after it opened, closed by 5.5 s with button 0.
			host.Run("wait 3");
			Assert.False(Logged("button-pressed: 0"));
			host.Run("wait 0.5");
			Assert.True(Logged("button-pressed: 0"));
		}

		[Fact]
		public void HideHelpersShowAndHideWhatTheyHold()
		{
			StartHost();
			// NGUIHide shows and hides the sample panel.
			host.Run("call NGUIHide.Show");
			Assert.Contains("label sample-panel: SAMPLE PANEL", host.Run("show"));
			host.Run("call NGUIHide.Hide");
			Assert.DoesNotContain("SAMPLE PANEL", host.Run("show"));

			// The mystery box hides its reward and continue button on spawn; the real-world
			// prize shows only in the ZALVAREX build; the reward shows them.
			Manager.ShowMysteryBoxPopup("Congratulations!", "Tap to open!", null);
			host.Run("wait 0.1");
			Assert.False(Showing("continue") || Showing("reward") || Showing("real-world-prize"));
			// The reward animation after its 0.5 s delay shows the continue button and the reward.
			Manager.MysteryBoxPlayAnim("PlayRewardAnim", 0.5f);
			host.Run("wait 0.6");
			Assert.True(Showing("continue") && Showing("reward"));

			// Opened, then restarted: the box is back at its first animation.
			Manager.MysteryBoxPlayAnim("PlayOpenAnim", 0f);
			Manager.MysteryBoxPlayAnim("RestartAnim", 0.1f);
			host.Run("wait 0.2");
			// The Animator's first layer is back in playInitAnim.
			Assert.True(host.Find("box").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("playInitAnim"));
		}
	}
}
