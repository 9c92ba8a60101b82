/*
 * Plays the game's audio. Menu and game music swap the clip on musicAS and restart it, while
 * effects and win or lose cues play as one-shots on the attached AudioSource.
 */
using UnityEngine;

namespace FiveGame {
	public class AudioManager : Singleton<AudioManager>{
		public AudioSource		musicAS;
		public AudioClip		menuMusic;
		public AudioClip		gameMusic;
		public AudioClip		gameFail;
		public AudioClip		gameWin;
		
		public AudioClip		goback;
		public AudioClip		ok;
		public AudioClip		move;
		
		public void PlayMenuMusic()
		{
			musicAS.clip=menuMusic;
			musicAS.Play();
		}
		
		public void PlayGameMusic()
		{
			musicAS.clip=gameMusic;
			musicAS.Play();
		}
		
		public void PlayGoBack()
		{
			// PlayOneShot leaves the source's clip unchanged, so effects can overlap.
			audio.PlayOneShot(goback);
		}
		
		public void PlayOK()
		{
			audio.PlayOneShot(ok);
		}
		
		public void PlayMove()
		{
			audio.PlayOneShot(move);
		}
		
		public void PlayGameLose()
		{
			audio.PlayOneShot(gameFail);
		}
		public void PlayGameWin()
		{
			audio.PlayOneShot(gameWin);
		}
	}
}
