/*
 * Plays the menu music through musicAS and the go-back and OK sounds as one-shot effects, reached
 * through the Singleton instance.
 */
using UnityEngine;

namespace CrossyRoad
{
	public class AudioManager : Singleton<AudioManager>
	{
		public AudioSource musicAS;
		public AudioClip menuMusic;
		public AudioClip goback;
		public AudioClip ok;

		public void PlayMenuMusic()
		{
			// The clip is swapped before Play, so the menu music replaces whatever musicAS held
			// and starts from its beginning.
			musicAS.clip = menuMusic;
			musicAS.Play();
		}

		public void PlayGoBack()
		{
			audio.PlayOneShot(goback);
		}

		public void PlayOK()
		{
			audio.PlayOneShot(ok);
		}
	}
}
