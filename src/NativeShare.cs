/*
 * Builds a share message from localized texts and sends it out as a mailto address. On WebGL,
 * Share only opens a form screen. That screen then calls ShareForWebGL with the receivers and
 * message typed into it. There the subject and message are escaped into the address, and the level
 * complete screen can be shown again.
 */
using System;
using UnityEngine;

/// <summary>
/// Shares the game by mail: on WebGL through the WebGLShareScreen form, elsewhere by handing a
/// mailto address to the system.
/// </summary>
public class NativeShare : MonoBehaviour
{
    public string getMessage(bool aWithLevel, bool aWithTime)
    {
        string message = LocalizationManager.getLocalizedText("share_message");
        if (aWithLevel)
            message += " " + LocalizationManager.getLocalizedText("share_level", GameManager.inst.Level.ToString());
        if (aWithTime)
            message += " " + LocalizationManager.getLocalizedText("share_time", GameManager.inst.RunningTime.ToString("0.00"));
        return message;
    }

    public void Share(bool aLevelComplete)
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // The message is not built here; the form screen takes it from here.
            UIManager.Activate("WebGLShareScreen", false);
        }
        else
        {
            // The address has no recipient. The one flag chooses both the level and the time
            // parts, so a level-complete share carries both.
            Application.OpenURL("mailto:?body=" + Uri.EscapeDataString(getMessage(aLevelComplete, aLevelComplete)));
        }
    }

    public void ShareForWebGL(bool aWasPaused, string aReceivers, string aMessage)
    {
        // Receivers go into the address as given; only the subject and body are escaped.
        Application.OpenURL("mailto:" + aReceivers + "?subject=" + Uri.EscapeDataString(LocalizationManager.getLocalizedText("share_subject"))
            + "&body=" + Uri.EscapeDataString(aMessage));
        // Brings back the level complete screen when the share started there.
        if (aWasPaused)
            UIManager.Activate("LevelCompleteScreen", false);
    }
}
