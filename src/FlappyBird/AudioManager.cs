/*
 * Plays one-shot sound effects for the bird game through a shared singleton; each method fires its
 * own clip with PlayOneShot, so overlapping sounds do not cut each other off.
 */
using UnityEngine;

namespace FlappyBird
{
    public class AudioManager : Singleton<AudioManager>
    {
        public AudioClip goback;
        public AudioClip ok;
        public AudioClip jump;
        public AudioClip hit;
        public AudioClip celebration;

        
        public void PlayGoBack()
        {
            audio.PlayOneShot(goback);
        }
        public void PlayOK()
        {
            audio.PlayOneShot(ok);
        }
        public void PlayJump()
        {
            audio.PlayOneShot(jump);
        }
        public void PlayHit()
        {
            audio.PlayOneShot(hit);
        }

        public void PlayCelebration()
        {
            audio.PlayOneShot(celebration);
        }
        
    }
}
