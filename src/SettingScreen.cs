/*
 * Copies the stored GameSetting values into the settings controls on start. Every control change
 * is then written straight back to GameSetting and saved at once, so there is no separate apply
 * step. On/off options are stored as 1 or 0 ints. The dot-colour count is stored as an int that
 * maps to a toggle index with an offset of three. The colour dialog saves the count as soon as a
 * toggle changes, but the summary button text is refreshed only when HideColorSetDialog closes the
 * dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SmartLocalization;

public class SettingScreen : MonoBehaviour
{
    public Slider musicVolumnSlider;
    public Slider soundVolumnSlider;
    public InputField nickNameField;
    public Text colorsSetButtonText;
    public Toggle sideGravityToggle;
    public Toggle blendnessToggle;
    public ToggleGroup colorToggleGroup;
    public GameObject BlendnessColorDialog;
    /// <summary>
    /// Entry i stands for i + 3 colours, and onToggleColors scans six entries, so the array needs
    /// at least six.
    /// </summary>
    public Toggle[] toggleList;

    void Start()
    {
        Singleton<AdManager>.Instance.HideBannerAds();

        musicVolumnSlider.value = GameSetting.musicVolumn;
        soundVolumnSlider.value = GameSetting.soundVolumn;
        nickNameField.text = GameSetting.nick_name;
        if (GameSetting.isSideGravity == 1) 
        {
            sideGravityToggle.isOn = true;
        } else
        {
            sideGravityToggle.isOn = false;
        }
        if (GameSetting.isBlendness == 1)
        {
            blendnessToggle.isOn = true;
        }
        else
        {
            blendnessToggle.isOn = false;
        }

        // Any count of three or less shows as 3 and selects the first toggle.
        if (GameSetting.freePlayColors <= 3)
        {
            colorsSetButtonText.text = "NO OF DOT COLORS : 3";
            toggleList[0].isOn = true;
            colorToggleGroup.NotifyToggleOn(toggleList[0]);
        }
        else
        {
            // Converts the count to a toggle index capped at 5. For example, 5 colours gives index
            // 2, and 10 gives 7, which is capped to 5.
            int temp = GameSetting.freePlayColors - 3;
            if (temp >= 5)
            {
                temp = 5;
            }

            toggleList[temp].isOn = true;
            colorToggleGroup.NotifyToggleOn(toggleList[temp]);

            colorsSetButtonText.text = "NO OF DOT COLORS : " + GameSetting.freePlayColors.ToString();
        }
        BlendnessColorDialog.SetActive(false);

        GameSetting.DebugOut("Enter to Setting Scene");
    }

    /// <summary>
    /// Runs every frame, calling PlayMusic(0, true) and checking for Escape.
    /// </summary>
    void Update()
    {
        SoundManager.PlayMusic(0, true);
        // Escape is ignored while the colour dialog is active, so it cannot leave the scene with
        // the dialog open.
        if (Input.GetKeyDown(KeyCode.Escape) && !BlendnessColorDialog.activeSelf)
        {
            onBackHome();
        }
    }

    /// <summary>
    /// Reads the slider instead of the value argument, applies the volume, saves, then plays sound
    /// 0.
    /// </summary>
    public void soundVolumnUpdate(float value)
    {
        GameSetting.soundVolumn = soundVolumnSlider.value;
        SoundManager.SetSoundVolumn(GameSetting.soundVolumn);
        Debug.Log(GameSetting.soundVolumn.ToString());
        GameSetting.SaveGameSetting();

        SoundManager.PlaySound(0);
    }

    public void musicVolumnUpdate(float value)
    {
        GameSetting.musicVolumn = musicVolumnSlider.value;
        SoundManager.SetMusicVolum(GameSetting.musicVolumn);
        Debug.Log(GameSetting.musicVolumn.ToString());
        GameSetting.SaveGameSetting();

        SoundManager.PlaySound(0);
    }

    /// <summary>
    /// Saves whatever text the field holds when editing ends, even an empty string.
    /// </summary>
    public void endEditNickName() {
        GameSetting.nick_name = nickNameField.text;
        Debug.Log(GameSetting.nick_name);
        GameSetting.SaveGameSetting();
    }

    public void onSideGravity(bool value)
    {
        SoundManager.PlaySound(0);
        if (sideGravityToggle.isOn)
            GameSetting.isSideGravity = 1;
        else
            GameSetting.isSideGravity = 0;
        GameSetting.SaveGameSetting();
    }

    public void onColorBlendness(bool value)
    {
        SoundManager.PlaySound(0);
        if (blendnessToggle.isOn)
            GameSetting.isBlendness = 1;
        else
            GameSetting.isBlendness = 0;
        GameSetting.SaveGameSetting();
    }
    public void OnSetColors()
    {
        SoundManager.PlaySound(0);
        BlendnessColorDialog.SetActive(true);
    }

    public void onBackHome()
    {
        SoundManager.PlaySound(0);
        Application.LoadLevel("HomeScreen");
    }

    /// <summary>
    /// Takes the first active toggle in the group and stores its index plus three, so the fourth
    /// toggle saves 6 colours. A value is saved only when the toggle matches one of the first six
    /// entries.
    /// </summary>
    public void onToggleColors(bool isOn)
    {
        SoundManager.PlaySound(0);

        IEnumerator<Toggle> activeToggles = colorToggleGroup.ActiveToggles().GetEnumerator();
        activeToggles.MoveNext();
        Toggle activeToggle = activeToggles.Current; 

        for (int i=0; i<6; i++) 
        {
            if (toggleList[i] == activeToggle) {
                GameSetting.freePlayColors = i + 3;
                GameSetting.SaveGameSetting();
                break;
            }
        }
    }

    /// <summary>
    /// Refreshes the button text from the saved count, showing 3 for anything below three, then
    /// hides the dialog.
    /// </summary>
    public void HideColorSetDialog()
    {
        SoundManager.PlaySound(0);

        if (GameSetting.freePlayColors <= 3)
        {
            colorsSetButtonText.text = "NO OF DOT COLORS : 3";
        }
        else
        {
            colorsSetButtonText.text = "NO OF DOT COLORS : " + GameSetting.freePlayColors.ToString();
        }
        BlendnessColorDialog.SetActive(false);
    }
}
