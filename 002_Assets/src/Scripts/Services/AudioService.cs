/*
 * Loads every sound-effect clip under Resources at Awake and keys it by clip name. Each play
 * method plays one named clip on SfxSource. Bindings to the player settings keep the effect and
 * music volumes in step with the toggles. Instance is set in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.BrareNia.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Services
{
	public class AudioService : IoView<PlayerController>
	{
		public static AudioService Instance;

		public AudioSource SfxSource;
		public AudioSource BgSource;

		private Dictionary<string, AudioClip> _clips;

		protected override void Awake()
		{
			base.Awake();

			Instance = this;

			var clips = Resources.LoadAll<AudioClip>("Audio/SFX/");

			// ToDictionary throws if two clips share a name. The play methods throw
			// KeyNotFoundException if their clip name was not loaded.
			_clips = clips.ToDictionary(c => c.name);

			Binder.Bind(DataContext.PlayerData.Settings, "Sfx", (PlayerSettings sets) =>
			{
				SfxSource.volume = sets.Sfx ? 1 : 0;
			}, true);

			Binder.Bind(DataContext.PlayerData.Settings, "BackgroundMusic", (PlayerSettings sets) =>
			{
				// Turning music off only sets the volume to 0 and never stops BgSource. Turning it
				// on applies BgMusicVolume and restarts playback.
				BgSource.volume = sets.BackgroundMusic ? sets.BgMusicVolume : 0;

				if (sets.BackgroundMusic)
				{
					BgSource.Play();
				}
			}, true);
		}

		public void Annotation()
		{
			SfxSource.PlayOneShot(_clips["Annotation"]);
		}

		public void Number()
		{
			SfxSource.PlayOneShot(_clips["Number"]);
		}

		public void Click()
		{
			SfxSource.PlayOneShot(_clips["Click"]);
		}

		public void Hint()
		{
			SfxSource.PlayOneShot(_clips["Hint"]);
		}

		public void Pencil()
		{
			SfxSource.PlayOneShot(_clips["Pencil"]);
		}

		public void On()
		{
			SfxSource.PlayOneShot(_clips["On"]);
		}

		public void Off()
		{
			SfxSource.PlayOneShot(_clips["Off"]);
		}
	}
}
