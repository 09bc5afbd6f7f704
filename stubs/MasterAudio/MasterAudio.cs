// Stand-in for DarkTonic MasterAudio (audio device, plain stand-in): keeps mute and volume state and a log of sounds.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SoundGroupAttribute : Attribute
	{
	}

	public static class MasterAudio
	{
		// Host-facing: every sound group name played, in order.
		public static readonly List<string> PlayedSounds = new List<string>();
		public static bool MixerMuted;
		public static float PlaylistMasterVolume = 1f;

		public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null)
		{
			PlayedSounds.Add(sType);
		}

		public static bool PlaySoundAndForget(string sType)
		{
			PlayedSounds.Add(sType);
			return true;
		}

		public static void MutePlaylist(string playlistControllerName)
		{
			SetMuted(playlistControllerName, true);
		}

		public static void UnmutePlaylist(string playlistControllerName)
		{
			SetMuted(playlistControllerName, false);
		}

		private static void SetMuted(string name, bool muted)
		{
			PlaylistController pc = PlaylistController.InstanceByName(name, false);
			if (pc != null)
			{
				pc.isMuted = muted;
			}
		}

		// No device: nothing is sounding on a playlist or a bus.
		public static void StopPlaylist(string playlistControllerName)
		{
		}

		public static void StopBus(string busName)
		{
		}
	}

	public class PlaylistController : MonoBehaviour
	{
		public bool isMuted;

		public static List<PlaylistController> Instances
		{
			get { return new List<PlaylistController>(FindObjectsOfType<PlaylistController>()); }
		}

		// Found by its GameObject's name.
		public static PlaylistController InstanceByName(string playlistControllerName, bool errorIfNotFound = true)
		{
			PlaylistController found = Instances.Find(p => p.name == playlistControllerName);
			if (found == null && errorIfNotFound)
			{
				Debug.LogError("Could not find Playlist Controller '" + playlistControllerName + "'.");
			}
			return found;
		}

		// No device: no song plays.
		public void ChangePlaylist(string playlistName)
		{
		}

		public void PlayNextSong()
		{
		}
	}
}
