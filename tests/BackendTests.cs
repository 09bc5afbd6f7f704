using System;
using System.IO;
using System.Threading;
using SubscriptionServer;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>BackendController against the subscription server stand-in. Each test uses its own number.</summary>
	public class BackendTests : HostTest
	{
		static BackendController Backend { get { return UnityEngine.Object.FindObjectOfType<BackendController>(); } }

		/// <summary>Runs frames, giving the loopback server real time to answer, until done.</summary>
		void Frames(Func<bool> done)
		{
			for (int i = 0; i < 300 && !done(); i++)
			{
				Thread.Sleep(10);
				host.Run("wait 0.02");
			}
		}

		string Until(string text)
		{
			string screen = "";
			Frames(() => (screen = host.Run("show")).Contains(text));
			Assert.Contains(text, screen);
			return screen;
		}

		/// <summary>The server answers of a transaction the game logged (its "RESP:" lines).</summary>
		int Answers(string transType)
		{
			return host.Log.FindAll(l => l.StartsWith("RESP: {\"transType\":\"" + transType + "\"")).Count;
		}

		void UntilAnswer(string transType, int count = 1)
		{
			Frames(() => Answers(transType) >= count);
			Assert.Equal(count, Answers(transType));
		}

		/// <summary>The host (on other prefs: another phone) once the title's location check has been answered.</summary>
		void Start(string otherPrefs = null)
		{
			Subscription.SubscriptionAccount.Location = string.Empty;
			if (otherPrefs == null)
			{
				StartHost();
			}
			else
			{
				host = new Host.GameHost(new Host.HostOptions { PrefsPath = otherPrefs });
				host.Start();
			}
			Frames(() => Subscription.SubscriptionAccount.Location != string.Empty);
		}

		/// <summary>Presses the popup's first button while the server is down, until the connection error shows.</summary>
		void ClickWithTheServerDown()
		{
			Server.Stop();
			try
			{
				host.Run("click button-0");
				Until("label body: Connection error. Press button to try again. (404)");
			}
			finally
			{
				Server.Start();
			}
		}

		/// <summary>The registration popup, the number, the terms ticked and the texted code.</summary>
		void Register(string min, string entry = "SubCheck")
		{
			host.Run("call BackendController." + entry);
			host.Run("type input " + min);
			host.Run("click button-0");
			// The pooled popup keeps its toggle as it was left.
			if (Until("popup: Verify-Popup").Contains("toggle terms-toggle: off"))
			{
				host.Run("toggle terms-toggle");
			}
			host.Run("type input " + Server.CodeSentTo(min));
			host.Run("click button-1");
		}

		void ClosePopup()
		{
			host.Run("call PopupCore.HidePopup");
			host.Run("wait 0.3");
		}

		void CloseAndCheckAgain()
		{
			ClosePopup();
			host.Run("call BackendController.SubCheck");
		}

		static int Gems()
		{
			var data = new PlayerData();
			data.ReadFromPrefs();
			return data.gems;
		}

		[Fact]
		public void RegisteringAndVerifyingSavesTheNumberAndAnUnpaidOneIsAskedToSubscribe()
		{
			Start();
			Assert.Equal("Philippines", Subscription.SubscriptionAccount.Location);

			host.Run("call BackendController.SubCheck");
			Assert.Contains("label body: ENTER YOUR MOBILE NUMBER", host.Run("show"));
			host.Run("type input 09170000001");
			host.Run("click button-0");
			Until("label body: DID YOU RECEIVE THE VERIFICATION CODE?");
			host.Run("toggle terms-toggle");
			host.Run("type input " + Server.CodeSentTo("09170000001"));
			host.Run("click button-1");

			string screen = Until("label title: SUBSCRIBE");
			Assert.Contains("Text VOLTESV to 2600", screen);
			Assert.Equal("09170000001", PlayerPrefs.GetString(PrefsKeyNames.MOBILE_ID_NO));
			// The status check carried the save, which the server keeps.
			Assert.Contains("\"coins\":0", Server.SaveOf("09170000001"));
		}

		[Fact]
		public void NumberLengthTermsAndCodeAreCheckedAndACodeCanBeResent()
		{
			Start();
			host.Run("call BackendController.SubCheck");
			foreach (string wrong in new[] { "0917000000", "091700000022" })
			{
				host.Run("type input " + wrong);
				host.Run("click button-0");
				Assert.Contains("label status: Enter a valid Mobile Number.", host.Run("show"));
			}
			Assert.Null(Server.CodeSentTo("0917000000"));

			host.Run("type input 09170000002");
			host.Run("click button-0");
			Until("popup: Verify-Popup");
			string code = Server.CodeSentTo("09170000002");
			host.Run("click button-1");
			Assert.Contains("label status: Please enter a valid Verification Code.", host.Run("show"));
			host.Run("type input " + code);
			host.Run("click button-1");
			Assert.Contains("label status: Please agree on the terms and conditions.", host.Run("show"));
			host.Run("toggle terms-toggle");
			host.Run("type input " + (code == "000000" ? "111111" : "000000"));
			host.Run("click button-1");
			Until("label status: INVALID CODE");
			Assert.False(PlayerPrefs.HasKey(PrefsKeyNames.MOBILE_ID_NO));

			// Resend texts the pending code again and brings the verification back.
			host.Run("click button-0");
			UntilAnswer("4", 2);
			Until("popup: Verify-Popup");
			Assert.Equal(code, Server.CodeSentTo("09170000002"));
			// The third button goes back to the number.
			host.Run("click button-2");
			Until("popup: Register-Popup");
		}

		[Fact]
		public void DailyGemsComeOnceADayWithTheCongratulations()
		{
			Server.Subscribe("09170000003");
			Start();
			Register("09170000003");
			Assert.Contains("You have received 5 GEMS.", Until("label title: Congratulations!!!"));
			Assert.Equal(5, Gems());

			CloseAndCheckAgain();
			UntilAnswer("3", 2);
			host.Run("wait 0.3");
			Assert.DoesNotContain("popup:", host.Run("show"));
			Assert.Equal(5, Gems());
			Assert.Equal(BackendController.BackEndCheckState.SUBSCRIPTION_OKAY, Backend.backState);
		}

		[Fact]
		public void ASavedGameOnTheServerIsOfferedOnceOnAnotherDevice()
		{
			Server.Subscribe("09170000004");
			Start();
			Register("09170000004");
			Until("Congratulations!!!");
			string firstSave = Server.SaveOf("09170000004");
			Assert.NotNull(firstSave);

			// The same number on a second phone: the server holds the first one's save.
			Assert.DoesNotContain(host.Log, line => line.StartsWith("Exception"));
			string otherPrefs = prefsPath + ".other";
			try
			{
				Start(otherPrefs);
				Register("09170000004");
				string screen = Until("label title: Saved Data Found");
				Assert.Contains("label button-0-label: YES", screen);
				host.Run("click button-0");
				UntilAnswer("3", 2);
				Assert.Equal(1, PlayerPrefs.GetInt(PrefsKeyNames.SHOWN_LOAD_POPUP));
				// This phone's first check stored its fresh save; YES sent back the one the server held before.
				Assert.Equal(firstSave, PlayerPrefs.GetString(PrefsKeyNames.INITIAL_SAVED_DATA));
				Assert.Equal(firstSave, Server.SaveOf("09170000004"));

				CloseAndCheckAgain();
				UntilAnswer("3", 3);
				Assert.DoesNotContain("Saved Data Found", host.Run("show"));
			}
			finally
			{
				File.Delete(otherPrefs);
			}
		}

		[Fact]
		public void AFreshNumberKeepsTheFirstSaveTheServerSendsBack()
		{
			Start();
			Register("09170000010");
			Until("label title: SUBSCRIBE");
			string firstSave = Server.SaveOf("09170000010");
			Assert.NotNull(firstSave);

			// The answers so far carried no save; the next check, now subscribed, brings the kept one back.
			Server.Subscribe("09170000010");
			CloseAndCheckAgain();
			Until("label title: Saved Data Found");
			Assert.Equal(firstSave, PlayerPrefs.GetString(PrefsKeyNames.INITIAL_SAVED_DATA));

			// YES without a network: the retry of a step with nothing to resend leaves no loading popup up.
			ClickWithTheServerDown();
			host.Run("click button-0");
			host.Run("wait 0.3");
			Assert.DoesNotContain("LOADING", host.Run("show"));
		}

		[Fact]
		public void AnotherDeviceLoadAndInsufficientLoadAreReported()
		{
			Start();
			Register("09170000005");
			Until("label title: SUBSCRIBE");
			Server.LogInElsewhere("09170000005");
			CloseAndCheckAgain();
			Assert.Contains("from the other device", Until("label title: Multiple Device Login Detected!"));

			// Verifying a number another device holds offers to retake control, which asks for the number again
			// (once the retake popup has gone: the server answers later than that, as a remote one does).
			ClosePopup();
			Register("09170000005", "InitiatePopup");
			Until("PRESS OKAY BUTTON TO RETAKE CONTROL.");
			Server.Delay = TimeSpan.FromMilliseconds(100);
			try
			{
				host.Run("click button-0");
				host.Run("wait 0.3");
				Until("popup: Register-Popup");
			}
			finally
			{
				Server.Delay = TimeSpan.Zero;
			}
			// Verified again, the number (still kept) has its status checked.
			Register("09170000005", "InitiatePopup");
			Until("label title: SUBSCRIBE");

			Server.Subscribe("09170000006", lowLoad: true);
			ClosePopup();
			PlayerPrefs.DeleteAll();
			Register("09170000006");
			Assert.Contains("You have insufficient.", Until("label title: INSUFFICIENT LOAD"));
		}

		[Fact]
		public void UnsubscribeAsksForTheNumberAgainAndClearWipesTheServer()
		{
			Start();
			Register("09170000007");
			Until("label title: SUBSCRIBE");
			ClosePopup();
			host.Run("call BackendController.Unsubscribe 09170000007");
			Until("popup: Register-Popup");

			ClosePopup();
			Assert.NotNull(Server.SaveOf("09170000007"));
			host.Run("call BackendController.ManualUnsubscribe 09170000007");
			Assert.Contains("label body: Clear data OKAY!!!!", Until("label title: Data cleared"));
			Assert.Null(Server.SaveOf("09170000007"));
			host.Run("click button-0");
			host.Run("wait 0.3");
			Assert.DoesNotContain("popup:", host.Run("show"));
		}

		[Fact]
		public void ConnectionErrorsAreWordedByFailureAndRetryTheirStep()
		{
			Start();
			host.Run("call BackendController.SubCheck");
			host.Run("type input 09170000008");
			ClickWithTheServerDown();
			// OKAY closes the error popup, so the retried answer's popup can show.
			host.Run("click button-0");
			Until("popup: Verify-Popup");
			Assert.NotNull(Server.CodeSentTo("09170000008"));

			PlayerPrefs.SetString(PrefsKeyNames.MOBILE_ID_NO, "09170000008");
			// A frame takes real time while a request is out: a server slower than the time-out.
			Backend.timeOutDuration = 1f;
			Server.Delay = TimeSpan.FromSeconds(3);
			try
			{
				host.Run("call BackendController.SubCheck");
				host.Run("wait 1.5");
				string screen = host.Run("show");
				Assert.Contains("label body: Connection error. Press button to try again.", screen);
				Assert.DoesNotContain("(404)", screen);
			}
			finally
			{
				Server.Delay = TimeSpan.Zero;
			}
			host.Run("click button-0");
			Until("label title: SUBSCRIBE");
		}

		[Fact]
		public void AMysteryBoxAsksTheServerForASubscriberAndRollsItsReward()
		{
			Server.Subscribe("09170000009", lowLoad: true);
			Start();
			Register("09170000009");
			Until("INSUFFICIENT LOAD");
			ClosePopup();
			BackendController backend = Backend;
			backend.unlockedLevels = 4;

			// The server's low-load answer rolls the real-world prize.
			backend.StartCoroutine(backend.InitiateMysteryBox());
			Until("popup: MysteryBox-Popup");
			host.Run("click button-0");
			UntilAnswer("1");
			Assert.Equal(BackendController.ItemReward.REAL_WORLD, backend.itemReward);

			// Offline, the box rolls an in-game reward without an error.
			ClosePopup();
			Server.Stop();
			try
			{
				backend.StartCoroutine(backend.InitiateMysteryBox());
				Until("popup: MysteryBox-Popup");
				host.Run("click button-0");
				Frames(() => backend.itemReward != BackendController.ItemReward.REAL_WORLD);
				Assert.NotEqual(BackendController.ItemReward.REAL_WORLD, backend.itemReward);
				Assert.DoesNotContain("Connection error", host.Run("show"));
			}
			finally
			{
				Server.Start();
			}
		}
	}
}
