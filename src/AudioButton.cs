using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The sound on/off button. The choice is saved (PlayerPrefsManager volume) and handed to
/// onChangeVolume, at start and on each click.
/// </summary>
public class AudioButton : Singleton<AudioButton>
{
    public Action<bool> onChangeVolume;
    public Image image;
    public Sprite onSprite;
    public Sprite offSprite;

    void Start()
    {
        ApplyVolume(PlayerPrefsManager.LoadVolume() > 0);
    }

    public void ClickButton()
    {
        bool isOn = PlayerPrefsManager.LoadVolume() <= 0;
        PlayerPrefsManager.SaveVolume(isOn ? 1 : 0);
        ApplyVolume(isOn);
    }

    private void ApplyVolume(bool isOn)
    {
        image.sprite = isOn ? onSprite : offSprite;
        if (onChangeVolume != null)
            onChangeVolume(isOn);
    }
}
