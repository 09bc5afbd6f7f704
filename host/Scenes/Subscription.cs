using System.Linq;
using Subscription;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The subscription server stand-in, on a free loopback port for the whole process.</summary>
		static partial void RegisterSubscription(HostOptions options)
		{
			SubscriptionServer.Server.Start();
			SubscriptionSettings.Instance.BaseUrl = SubscriptionServer.Server.Url + "api";
		}

		/// <summary>
		/// The title scene's BackendController (made in Persistent) pointed at the stand-in; it checks the
		/// location on start. The player's number is checked through SubCheck (`call BackendController.SubCheck`).
		/// </summary>
		static partial void PersistentSubscription(HostOptions options)
		{
			BackendController backend = Engine.AllObjects.Select(go => go.GetComponent<BackendController>()).Last(b => b != null);
			backend.subsUrl = SubscriptionServer.Server.Url + "api";
			backend.ipCheckUrl = SubscriptionServer.Server.Url + "checker";
			backend.timeGetUrl = SubscriptionServer.Server.Url;
			backend.IsSubsActivated = true;
		}
	}
}
