using System;
using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>A started host on a fresh temporary prefs file.</summary>
	public abstract class HostTest : IDisposable
	{
		protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		protected GameHost host;

		protected GameHost StartHost()
		{
			host = new GameHost(new HostOptions { PrefsPath = prefsPath });
			host.Start();
			return host;
		}

		public void Dispose()
		{
			File.Delete(prefsPath);
			// The engine catches what a script throws and logs it; no job may throw.
			if (host != null) Assert.DoesNotContain(host.Log, line => line.StartsWith("Exception"));
		}
	}
}
