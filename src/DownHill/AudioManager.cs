/*
 * Plays the game's sounds: menu music on the assigned musicAS source, and short effects as
 * overlapping one-shots on the AudioSource of this same object.
 */
using UnityEngine;

namespace DownHill
{
	public class AudioManager : Singleton<AudioManager>
	{
		public AudioSource musicAS;
		public AudioClip menuMusic;
		public AudioClip ok;
		public AudioClip getItem;
		public AudioClip jump;
		public AudioClip debuff;

		public void PlayMenuMusic()
		{
			musicAS.clip = menuMusic;
			// Play restarts the track from its start, even if it was already playing.
			musicAS.Play();
		}

		public void PlayOK()
		{
			audio.PlayOneShot(ok);
		}

		public void PlayGetItem()
		{
			audio.PlayOneShot(getItem);
		}

		public void PlayJump()
		{
			audio.PlayOneShot(jump);
		}

		public void PlayDebuff()
		{
			audio.PlayOneShot(debuff);
		}
	}
}
