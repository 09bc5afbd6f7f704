// Stand-in for DarkTonic MasterAudio (audio device, plain stand-in): keeps mute, volume and playlist state and a log of sounds.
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

		public static void StopPlaylist(string playlistControllerName)
		{
			PlaylistController pc = PlaylistController.InstanceByName(playlistControllerName, false);
			if (pc != null)
			{
				pc.isPlaying = false;
			}
		}

		public static void StopBus(string busName)
		{
			// No device: nothing is sounding on a bus.
		}
	}

	public class PlaylistController : MonoBehaviour
	{
		// Found by its GameObject's name unless controllerName is set.
		public string controllerName;
		public string playlistName;
		public int songIndex;
		public bool isMuted;
		public bool isPlaying;

		public string ControllerName
		{
			get { return string.IsNullOrEmpty(controllerName) ? name : controllerName; }
		}

		public static List<PlaylistController> Instances
		{
			get { return new List<PlaylistController>(FindObjectsOfType<PlaylistController>()); }
		}

		public static PlaylistController InstanceByName(string playlistControllerName, bool errorIfNotFound = true)
		{
			PlaylistController found = Instances.Find(p => p.ControllerName == playlistControllerName);
			if (found == null && errorIfNotFound)
			{
				Debug.LogError("Could not find Playlist Controller '" + playlistControllerName + "'.");
			}
			return found;
		}

		public void ChangePlaylist(string playlistName)
		{
			this.playlistName = playlistName;
			songIndex = 0;
			isPlaying = true;
		}

		public void PlayNextSong()
		{
			songIndex++;
			isPlaying = true;
		}
	}
}
