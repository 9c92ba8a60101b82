/*
 * Plays background music on musicAS and short sound effects on the component's own audio source,
 * and mutes or unmutes both through a callback registered with the AudioButton singleton.
 * StatusImage groups three textures: normal, hit and cry.
 */
using UnityEngine;

[System.Serializable]
public class StatusImage
{
    public Texture2D normal;
    public Texture2D hit;
    public Texture2D cry;
}

public class BallAudioCtrl : Singleton<BallAudioCtrl> 
{
    public AudioSource musicAS;
    public AudioClip menuMusic;
    public AudioClip gameMusic;
    public AudioClip boom;
    public AudioClip goback;
    public AudioClip stop;
    public AudioClip reachPoint;
    public AudioClip touchWall;
    public AudioClip ok;
    public AudioClip move;

    void Awake ()
    {
        // Plain assignment, so this replaces any handler already stored in onChangeVolume rather
        // than adding to it.
        Singleton<AudioButton>.Instance.onChangeVolume = SwitchAudioPlay;
    }

    public void SwitchAudioPlay(bool isPlay)
    {
        // Muting sets the volume to 0 instead of stopping playback, so music keeps running
        // silently and is heard again at volume 1.
        musicAS.volume = isPlay ? 1 : 0;
        this.audio.volume = isPlay ? 1 : 0;
    }
    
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
    
    public void PlayBoom()
    {
        // Skipped while the effect source reports isPlaying, so rapid repeat calls do not stack
        // explosion sounds.
        if(!audio.isPlaying)
            this.audio.PlayOneShot(boom);
    }

    public void PlayGoBack()
    {
        this.audio.PlayOneShot(goback);
    }

    public void PlayStop()
    {
        if(!audio.isPlaying)
            this.audio.PlayOneShot(stop);
    }

    public void PlayReachPoint()
    {
        this.audio.PlayOneShot(reachPoint);
    }

    public void PlayTouchWall()
    {
        // This changes the clip on the shared effect source, and Play only runs when nothing is
        // playing, so repeated wall contacts do not restart the sound.
        this.audio.clip = touchWall;
        if(!audio.isPlaying)
            this.audio.Play();
    }
    
    public void PlayOK()
    {
        this.audio.PlayOneShot(ok);
    }
    
    public void PlayMove()
    {
        this.audio.PlayOneShot(move);
    }
}
