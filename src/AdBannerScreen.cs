/*
 * Shows the game's own banner ads in turn, one more each time the screen opens. OnShow reads the
 * image and address lists for the current platform and moves to the next picture. Clicking the
 * banner opens the address at the same index, so the two lists are read as pairs. If the lists
 * can't be read, the screen closes itself at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Scripts.ManagerScripts;

/// <summary>
/// The game's own banner, shown when no interstitial could be tried: the banners of this platform
/// in turn, each opening its address.
/// </summary>
public class AdBannerScreen : UIScreen
{
    [SerializeField]
    private Image bannerImage;

    private List<string> imageList;
    private List<string> urlList;
    /// <summary>
    /// Starting at -1 makes the first show use index 0. The value is kept between shows, so with
    /// three images the shows go 0, 1, 2, 0.
    /// </summary>
    private int bannerIndex = -1;

    //-------------------------------------------------------------
    public override void OnShow()
    {
        base.OnShow();

        // On failure the index and the old sprite are left as they were.
        if (!BannerParsing.parseBannerScreenInfo("Banners/", Application.platform.ToString(), out imageList, out urlList))
        {
            UIManager.Deactivate("AdBannerScreen");
            return;
        }
        // Wraps around the list length, so each show picks the next image.
        bannerIndex = (bannerIndex + 1) % imageList.Count;
        bannerImage.sprite = BannerParsing.loadSprite("Banners/", imageList[bannerIndex]);
    }

    //-------------------------------------------------------------
    public override void OnButtonClick()
    {
        base.OnButtonClick();

        if (SelectedBtn != null)
        {
            switch (SelectedBtn.name)
            {
                case "BannerBtn":
                    // Uses the index set by the last OnShow, so the address matches the picture on
                    // screen.
                    Application.OpenURL(urlList[bannerIndex]);
                    break;
                // Closing goes through OnBackBtn, so the close button and the back key act the
                // same.
                case "CloseBtn":
                    OnBackBtn();
                    break;
            }
        }
        else
        {
            Debug.LogError("OnButtonClick but SelectedBtn is null. Should never happen. Investigate stack trace.");
        }
    }

    //-------------------------------------------------------------
    public override void OnBackBtn()
    {
        UIManager.Deactivate("AdBannerScreen");
    }
}
