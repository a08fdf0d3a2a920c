/*
 * Checks the guide scene and what carries across scenes and restarts: going back from the guide,
 * the best score and sound setting kept in the prefs file, when interstitials show, banner events,
 * and store links. Engine.events is read directly to see the exact order of ad and link events.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Scene 2, the guide, and what runs throughout.</summary>
public class ThroughoutTests
{
    [Fact]
    public void GuideBackOrEscapeReturnsToTheMenu()
    {
        Session s = new Session();
        // Back plays the click sound before returning to the menu, and escape returns as well.
        string printed = s.Do("tap guide", "tap Back");
        Assert.StartsWith("== menu ==", s.screen);
        Assert.Contains("> sound: click", printed);
        s.Do("tap guide", "key escape");
        Assert.StartsWith("== menu ==", s.screen);
    }

    [Fact]
    public void BestScoreAndSoundSettingSurviveARestart()
    {
        Session s = new Session();
        s.Do("tap sound");
        // The best is saved straight into the session's prefs file, and Restart keeps that file,
        // so both values are read back at the next start.
        ScoreUtils.saveBest(42);
        s.Restart();
        Assert.Contains("soundOff", s.screen);
        s.Do("tap newgame");
        Assert.Equal(42, s.Number("BEST"));
    }

    [Fact]
    public void TheFirstCountedCallShowsAnInterstitialThenEveryFourthAndBannersShowAndHide()
    {
        Session s = new Session();
        string[] counted = { "tap newgame", "key escape", "click YES", "tap newgame", "key escape", "click YES", "tap newgame" };
        bool[] shown = counted.Select(command => s.Do(command).Contains("> Ad: interstitial shown")).ToArray();
        // Of the seven commands, only the first and the seventh are expected to show an
        // interstitial.
        Assert.Equal(new[] { true, false, false, false, false, false, true }, shown);
        Assert.True(AdmobUtils.isInterstitialLoaded());

        AdmobUtils.showHugeAdmobBanner();
        AdmobUtils.destroyHugeBanner();
        AdmobUtils.destroyBanner();
        // The exact event list holds two medium rectangle banners shown and hidden, followed by
        // the smart banner being hidden.
        Assert.Equal(new[] { "Ad: medium rectangle banner shown at BottomLeft", "Ad: medium rectangle banner hidden",
            "Ad: medium rectangle banner shown at BottomLeft", "Ad: medium rectangle banner hidden", "Ad: smart banner hidden" }, Engine.events);
    }

    [Fact]
    public void StoreLinksOpenTheirLinks()
    {
        // The session is made only for its fresh start. Each store call must add one link event in
        // call order.
        new Session();
        RateUtils.Rate();
        RateUtils.LuckyWheel();
        RateUtils.RoadFighter();
        RateUtils.OtherGames();
        Assert.Equal(new[] { RateUtils.RateUrl, RateUtils.LuckyWheelUrl, RateUtils.RoadFighterUrl, RateUtils.OtherGamesUrl }
            .Select(url => "link opened: " + url), Engine.events);
    }
}
