using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text on screen that any script can write to through staticGuiText.
/// </summary>
public class DebugText : MonoBehaviour
{
    public static Text staticGuiText;

    public void Initialize()
    {
        staticGuiText = GetComponent<Text>();
    }
}
