/*
 * Hides its own GameObject when dismissed and clears GameSetting.isOpenedHelpTip.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipPanel : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void OnHideHelpTip()
    {
        SoundManager.PlaySound(0);
        gameObject.SetActive(false);
        GameSetting.isOpenedHelpTip = false;
    }
}
