/*
 * Singleton that plays game audio: musicAS carries menu and game music, while the component's own
 * audio source plays one-shot effects and the looping tick.
 */
using UnityEngine;

public class StackerAudioCtrl : Singleton<StackerAudioCtrl>
{
    public AudioSource musicAS;

    public AudioClip menuMusic, gameMusic, gameWin, gameFail, place, tick, goback, ok;

    // Use this for initialization
    void Start()
    {

    }

    public void PlayMenuMusic()
    {
        // Setting the clip and calling Play restarts the music from its start, even if the same
        // clip was already playing.
        musicAS.clip = menuMusic;
        musicAS.Play();
    }

    public void PlayGameMusic() { 
        musicAS.clip = gameMusic;
        musicAS.Play();
    }

    public void PlayPlaceAudio()
    {
        audio.PlayOneShot(place);
    }

    public void PlayTickAudio(bool play)
    {
        if (play)
        {
            audio.clip = tick;
            audio.loop = true;
            // Starts only when idle, so calling this every frame does not restart the tick.
            if (!audio.isPlaying)
            {
                audio.Play();
            }
        }
        else {
            // Stop also halts any one-shot effect still playing on this source.
            audio.Stop();
        }
    }

    public void PlayGoBack()
    {
        audio.PlayOneShot(goback);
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
