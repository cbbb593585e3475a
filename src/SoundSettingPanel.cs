/*
 * Shows sound and music toggles whose isOn is the inverse of GameSetting.muteSound and muteMusic,
 * where 1 means muted. Every change is applied and saved at once. OpenSoundPanel resyncs the
 * toggles from GameSetting before showing the content.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundSettingPanel : MonoBehaviour
{
    public Toggle soundToggle;
    public Toggle musicToggle;
    public GameObject content;

    void Start()
    {
        UpdateToggle();
    }

    void Update()
    {
    }

    /// <summary>
    /// Reads the toggle rather than the argument. On stores 0 and unmutes, off stores 1 and mutes,
    /// then the setting is saved.
    /// </summary>
    public void OnToggleSound(bool value)
    {
        SoundManager.PlaySound(0);

        if (soundToggle.isOn)
        {
            GameSetting.muteSound = 0;
            SoundManager.MuteSound(false);
        } else
        {
            GameSetting.muteSound = 1;
            SoundManager.MuteSound(true);
        }
        GameSetting.SaveGameSetting();
    }

    public void OnToggleMusic(bool value)
    {
        SoundManager.PlaySound(0);

        if (musicToggle.isOn)
        {
            GameSetting.muteMusic = 0;
            SoundManager.MuteMusic(false);
        }
        else
        {
            GameSetting.muteMusic = 1;
            SoundManager.MuteMusic(true);
        }
        GameSetting.SaveGameSetting();
    }

    /// <summary>
    /// Any stored value other than 1 counts as not muted, so the toggle shows on.
    /// </summary>
    public void UpdateToggle()
    {
        if (GameSetting.muteMusic == 1)
        {
            musicToggle.isOn = false;
        }
        else
        {
            musicToggle.isOn = true;
        }

        if (GameSetting.muteSound == 1)
        {
            soundToggle.isOn = false;
        }
        else
        {
            soundToggle.isOn = true;
        }
    }

    public void OpenSoundPanel()
    {
        UpdateToggle();
        content.SetActive(true);
    }

    public void HidePanel()
    {
        content.SetActive(false);
    }
}
