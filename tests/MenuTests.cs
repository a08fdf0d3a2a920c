/*
 * Checks the menu scene through Session. The tests cover the ad banner and interstitial, the saved
 * sound setting, what each button opens and in what order its events print, the exit dialog, and
 * the cross-promotion icons. Session.Restart points the promo host at 127.0.0.1. The icons appear
 * only while Session.PromoServer has a local server running, and without it the failed download is
 * logged.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Scene 0: the menu.</summary>
public class MenuTests
{
    [Fact]
    public void OpeningTheMenuShowsTheBannerLoadsAnInterstitialAndShowsTheSoundSetting()
    {
        Session s = new Session();
        Assert.Contains("> Ad: smart banner shown at Bottom", s.screen);
        Assert.True(AdmobUtils.isInterstitialLoaded());
        Assert.Contains("soundOn", s.screen);

        // Restart resets the static sound flag to on but keeps the same prefs file, so soundOff
        // can only come from the saved value being read at start.
        PlayerPrefs.SetInt(SoundSettings.SOUND_KEY, 0);
        s.Restart();
        Assert.Contains("soundOff", s.screen);
    }

    [Fact]
    public void NewGamePlaysTheClickShowsAnInterstitialAndOpensTheGame()
    {
        Session s = new Session();
        string printed = s.Do("tap newgame");
        Assert.StartsWith("== game ==", s.screen);
        // IndexOf gives -1 for missing text, so requiring click >= 0, ad > click and the level
        // line > ad checks that all three are present and in this order.
        int click = printed.IndexOf("> sound: click"), ad = printed.IndexOf("> Ad: interstitial shown");
        Assert.True(click >= 0 && ad > click && printed.IndexOf("> level 1 loaded") > ad, printed);
    }

    [Fact]
    public void GuideOpensTheGuide()
    {
        Session s = new Session();
        s.Do("tap guide");
        Assert.StartsWith("== guide ==", s.screen);
    }

    [Fact]
    public void RateOpensTheRateLink()
    {
        Session s = new Session();
        Assert.Contains("> link opened: " + RateUtils.RateUrl, s.Do("tap rate"));
    }

    [Fact]
    public void SoundTogglesSwapsTheSpriteAndIsSaved()
    {
        Session s = new Session();
        s.Do("tap sound");
        Assert.Contains("> sound: click", s.screen);
        Assert.Contains("soundOff", s.screen);
        Assert.Equal(0, PlayerPrefs.GetInt(SoundSettings.SOUND_KEY));

        // The second tap plays no sound, because the screen after it carries no sound line.
        s.Do("tap sound");
        Assert.DoesNotContain("> sound:", s.screen);
        Assert.Contains("soundOn", s.screen);
        Assert.Equal(1, PlayerPrefs.GetInt(SoundSettings.SOUND_KEY));
    }

    [Fact]
    public void EscapeOpensAndClosesTheExitDialogWhoseButtonsWork()
    {
        Session s = new Session();
        s.Do("key escape");
        Assert.Contains("Thank for playing!", s.screen);
        Assert.Contains("> link opened: " + RateUtils.RateUrl, s.Do("click VOTE"));
        s.Do("click CANCEL");
        Assert.DoesNotContain("window:", s.screen);
        // Two escapes open and then close the dialog, so EXIT is no longer a button and the
        // command reports that.
        s.Do("key escape", "key escape");
        Assert.DoesNotContain("window:", s.screen);
        Assert.Equal("no button EXIT\n", s.Do("click EXIT"));

        s.Do("key escape", "click EXIT");
        Assert.Contains("> quit", s.screen);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void CrossPromotionShowsTheServersIconsAndOpensTheirLinks()
    {
        // The url file lists one link per line. Icon numbers are 1-based, so tapping icon2 must
        // open links[1].
        string[] links = File.ReadAllText(Path.Combine(Session.Promo, "CrossPromotion", "url")).Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
        using (Session.PromoServer())
        {
            Session s = new Session();
            Assert.Contains("icon_1   icon_2   icon_3", s.screen);
            string printed = s.Do("tap icon2");
            Assert.Contains("> sound: click", printed);
            Assert.Contains("> link opened: " + links[1], printed);
        }
    }

    [Fact]
    public void CrossPromotionWithTheServerDownLogsTheErrorAndShowsNoIcon()
    {
        Session s = new Session();
        Assert.Contains("> WWW Error: Connection refused", s.screen);
        Assert.DoesNotContain("icon_", s.screen);
    }

    [Fact]
    public void TextureButtonsClickThenOpenTheGameTheGuideOrTheRateLink()
    {
        // These use click on the texture buttons rather than tap. Restart between them returns to
        // the menu while keeping the same prefs file.
        Session s = new Session();
        string printed = s.Do("click NEW GAME");
        Assert.StartsWith("== game ==", s.screen);
        Assert.True(printed.IndexOf("> sound: click") < printed.IndexOf("> level 1 loaded"), printed);

        s.Restart();
        s.Do("click GUIDE");
        Assert.StartsWith("== guide ==", s.screen);

        s.Restart();
        printed = s.Do("click RATE");
        Assert.True(printed.IndexOf("> sound: click") < printed.IndexOf("> link opened: " + RateUtils.RateUrl), printed);
    }
}
