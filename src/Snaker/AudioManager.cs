/*
 * Plays the snake game's sounds as a singleton. The two music methods swap the clip on musicAS and
 * restart it. The effect methods fire one-shot clips through audio, which layers them over
 * whatever is already playing instead of replacing it.
 */
using UnityEngine;

namespace Snaker
{
    public class AudioManager : Singleton<AudioManager> {
        public AudioSource musicAS;
        public AudioClip menuMusic;
        public AudioClip gameMusic;
        public AudioClip gameFail;
        public AudioClip goback;
        public AudioClip ok;
        public AudioClip killSuccess;
        public AudioClip snowkid;

        public void PlayMenuMusic() {
            musicAS.clip = menuMusic;
            musicAS.Play();
        }
        public void PlayGameMusic() {
            musicAS.clip = gameMusic;
            musicAS.Play();
        }

        public void PlayGoBack() {
            audio.PlayOneShot(goback);
        }

        public void PlayOK() {
            audio.PlayOneShot(ok);
        }

        public void PlayKillSuccess() {
            audio.PlayOneShot(killSuccess);
        }

        public void PlaySnowkid() {
            audio.PlayOneShot(snowkid);
        }

        public void PlayGameLose() {
            audio.PlayOneShot(gameFail);
        }
    }
}
