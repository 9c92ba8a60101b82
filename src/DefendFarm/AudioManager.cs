/*
 * Background tracks replace and restart musicAS's clip, while short effects use PlayOneShot on the
 * audio component, so effects can overlap without changing that clip.
 */
using UnityEngine;

namespace DefendFarm
{
	public class AudioManager : Singleton<AudioManager> 
	{
		public AudioSource musicAS;
		public AudioClip menuMusic;
		public AudioClip gameMusic;
		public AudioClip gameWin;
		public AudioClip gameFail;
		public AudioClip goback;
		public AudioClip ok;
		public AudioClip spin;

		public void PlayMenuMusic()
		{
			musicAS.clip = menuMusic;
			musicAS.Play();
		}

		public void PlayGameMusic()
		{
			musicAS.clip = gameMusic;
			musicAS.Play();
		}

		public void PlayGoBack()
		{
			audio.PlayOneShot(goback);
		}

		public void PlaySpinAudio()
		{
			audio.PlayOneShot(spin);
		}

		public void PlayOK()
		{
			audio.PlayOneShot(ok);
		}

		public void PlayGameWin()
		{
			audio.PlayOneShot(gameWin);
		}

		public void PlayGameLose()
		{
			audio.PlayOneShot(gameFail);
		}
	}
}
