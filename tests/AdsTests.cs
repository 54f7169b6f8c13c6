/*
 * Covers advertising, store links, connectivity checks and developer shortcuts. Tests capture
 * printed output with Printed and count the lines the ad layer writes whenever an ad is shown. The
 * order and number of those lines is what proves which network served each request. Some tests
 * relaunch to show that pacing counters and first-install state live in PlayerPrefs. The developer
 * tests switch Scenes.DeveloperObjects on and restore it in a finally block, so later tests run
 * without the debug keys.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : Game
{
    static AdvertisementManager Ads => AdvertisementManager.instance;
    static int Coins => PlayerPrefs.GetInt(Constants.COINS);

    /// <summary>
    /// Matches whole trimmed lines against the text, so partial matches are ignored and each repeat
    /// of the line is counted once.
    /// </summary>
    static int Count(StringWriter printed, string line) => printed.ToString().Split('\n').Count(l => l.Trim() == line);

    [Fact]
    public void ARewardedVideoPaysOnceWhenItClosesAndWithNoneReadyThePanelSaysSo()
    {
        LaunchIntoLivingRoom();
        var printed = Printed();
        // The reward lands when the video closes rather than when it starts: coins are still 100
        // right after the click and reach 200 after 1.5 seconds.
        Do("click FreeCoins", "click advertisementPanel/Yes");
        Assert.Contains("Ad shown: Heyzap rewarded video", printed.ToString());
        Assert.Equal(100, Coins);
        Do("wait 1.5");
        Assert.Equal(200, Coins);

        // Requests alternate between networks. With none ready, the third request only shows the
        // no-ads message, yet the earlier video still pays when it closes, giving 300. The next
        // request plays the second network again, so its line appears twice.
        Do("click FreeCoins", "click advertisementPanel/Yes");
        Assert.Contains("Ad shown: AdMob rewarded video", printed.ToString());
        Do("click FreeCoins", "click advertisementPanel/Yes");
        Assert.Contains("There are no ads currently, please try again later", Program.Show());
        Do("wait 3");
        Assert.Equal(300, Coins);
        Do("click FreeCoins", "click advertisementPanel/Yes", "wait 1.5");
        Assert.Equal(400, Coins);
        Assert.Equal(2, Count(printed, "Ad shown: AdMob rewarded video"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void InterstitialsTryAdMobThenAudienceNetworkThenHeyzapWithTheFadeUpWhileShown()
    {
        LaunchIntoLivingRoom();
        var printed = Printed();
        // Consecutive entrance requests fall through the networks in a fixed order while each
        // shown one is still up, and the fade sits at 0.9 as long as an ad is displayed.
        Ads.ShowEntranceInterstitial();
        Ads.ShowEntranceInterstitial();
        Assert.Equal(0.9f, Ads.imageFade.canvasRenderer.GetAlpha());
        Ads.ShowEntranceInterstitial();
        Ads.ShowMiniGamesExitInterstitial();
        Assert.Equal(new[] { "Ad shown: AdMob interstitial", "Ad shown: Audience Network interstitial", "Ad shown: Heyzap interstitial", "Ad shown: Audience Network interstitial" },
            printed.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Ad shown")));
        Do("wait 1.5");
        // Once the ads close, the fade drops back to fully transparent.
        Assert.Equal(0f, Ads.imageFade.canvasRenderer.GetAlpha());

        // Each closed ad has loaded the next.
        Ads.ShowEntranceInterstitial();
        Ads.ShowEntranceInterstitial();
        Assert.Equal(2, Count(printed, "Ad shown: AdMob interstitial"));
        Assert.Equal(3, Count(printed, "Ad shown: Audience Network interstitial"));

        // An AdMob interstitial on its own lowers the fade when it closes.
        Do("wait 1.5");
        Ads.ShowEntranceInterstitial();
        Assert.True(Ads.imageFade.raycastTarget);
        Do("wait 1.5");
        Assert.False(Ads.imageFade.raycastTarget);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheMiniGamePacingCountersAreKeptAcrossRestartsAndWrap()
    {
        LaunchIntoLivingRoom();
        var printed = Printed();
        // Two minigame-1 requests advance its saved counter. After the relaunch, the third request
        // shows an interstitial, so the count was read back from PlayerPrefs.
        Ads.ShowMiniGame1Interstitial();
        Ads.ShowMiniGame1Interstitial();
        Launch();
        Do("wait 1");
        printed = Printed();
        Ads.ShowMiniGame1Interstitial();
        Assert.Contains("Ad shown: AdMob interstitial", printed.ToString());

        // Six minigame-2 requests wrap its saved counter back to 0 and a seventh sets it to 1, so
        // the counter cycles every six calls.
        for (int call = 1; call <= 6; call++) Ads.ShowMiniGame2Interstitial();
        Assert.Equal(0, PlayerPrefs.GetInt("prefsadcounter2minigame"));
        Ads.ShowMiniGame2Interstitial();
        Assert.Equal(1, PlayerPrefs.GetInt("prefsadcounter2minigame"));
    }

    [Fact]
    public void MiniGame3ShowsAnInterstitialAtEveryOtherGameOverCountingAcrossARestart()
    {
        LaunchIntoLivingRoom();
        var printed = Printed();
        // Each of six runs enters minigame 3 and waits past game over, recording how many
        // interstitials appeared. The relaunch before run 4 checks that the alternation resumes
        // from the saved counter. Runs 2, 4 and 6 show one ad each, and the counter ends at 0.
        var shown = Enumerable.Range(1, 6).Select(run =>
        {
            if (run == 4) Launch();
            int before = Count(printed, "Ad shown: Heyzap interstitial") + Count(printed, "Ad shown: AdMob interstitial");
            Do("scene MiniGame3_GameScene", "wait 6");
            return Count(printed, "Ad shown: Heyzap interstitial") + Count(printed, "Ad shown: AdMob interstitial") - before;
        }).ToArray();
        Assert.Equal(new[] { 0, 1, 0, 1, 0, 1 }, shown);
        Assert.Equal(0, PlayerPrefs.GetInt("prefsadcounter3minigame"));
    }

    [Fact]
    public void EveryStartButTheFirstInstallShowsTheEntranceInterstitialOnce()
    {
        // Capturing output before the very first launch lets the test see that the install's own
        // start shows no ad.
        var printed = Printed();
        LaunchIntoLivingRoom();
        Assert.DoesNotContain("Ad shown", printed.ToString());
        Launch();
        Do("wait 2");
        Assert.Equal(1, Count(printed, "Ad shown: AdMob interstitial"));
        Assert.Equal(Constants.LIVINGROOM, Scene);
    }

    [Fact]
    public void OfflineTheConnectionCheckRetriesEverySevenAndAHalfSecondsWhileThePetPlaysOn()
    {
        var printed = Printed();
        LaunchIntoLivingRoom();
        // The baseline absorbs checks already made during launch; 15.1 seconds then adds exactly
        // two more at 7.5-second intervals, while taps still reach the pet.
        int checks = Count(printed, "Offline: http://google.com");
        Do("wait 15.1");
        Assert.Equal(checks + 2, Count(printed, "Offline: http://google.com"));
        Do("tap Character/Colliders/Head");
        Assert.Equal(Constants.HEAD_PUNCH, Character.instance.anim.State);
    }

    [Fact]
    public void RateAndMoreAppsOpenTheStoreAndShareSendsTheStoreLink()
    {
        LaunchIntoLivingRoom();
        var printed = Printed();
        // Share is checked through the printed intent call, whose text carries the same store link
        // Rate opens; the developer link replaces spaces in the company name with plus signs.
        Do("click RateMe/Rate", "click RateMe/MoreApps", "click RateMe/Share");
        Assert.Contains("Opened URL: https://play.google.com/store/apps/details?id=" + Application.identifier, printed.ToString());
        Assert.Contains("Opened URL: https://play.google.com/store/apps/developer?id=" + Application.companyName.Replace(" ", "+"), printed.ToString());
        Assert.Contains("Java startActivity(android.content.Intent {EXTRA_SUBJECT: Virtual Pet, EXTRA_TEXT: https://play.google.com/store/apps/details?id=" + Application.identifier + "})", printed.ToString());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheDeveloperKeysVibrateAndCancel()
    {
        // The static flag is seen by every later test, so it is reset in finally even when an
        // assertion throws.
        Scenes.DeveloperObjects = true;
        try
        {
            var printed = Printed();
            Launch();
            // V starts a repeating vibration pattern and C cancels it.
            Do("key V", "key C");
            Assert.Contains("Java vibrate([0, 500, 110, 500, 110, 450, 110, 200, 110, 170, 40, 450, 110, 200, 110, 170, 40, 500], 1)", printed.ToString());
            Assert.Contains("Java cancel()", printed.ToString());
            Assert.Empty(Engine.Exceptions);
        }
        finally { Scenes.DeveloperObjects = false; }
    }

    [Fact]
    public void TheDeveloperKeysChangeProgressAndTakeAScreenshot()
    {
        Scenes.DeveloperObjects = true;
        try
        {
            Launch();
            Do("wait 1");
            Assert.Equal(Constants.LIVINGROOM, Scene);
            // With developer objects on, a fresh launch starts with 99999 coins.
            Assert.Equal(99999, Coins);
            // X followed by Escape sets experience to 104, and Q then lowers it by 25 to 79.
            Do("key X", "key Escape");
            Assert.Equal(104, PlayerPrefs.GetInt(Constants.XP_LEVEL));
            Do("key Q");
            Assert.Equal(79, PlayerPrefs.GetInt(Constants.XP_LEVEL));
            Do("key A");
            Assert.Equal(0f, PlayerPrefs.GetFloat(Constants.KITCHENROOM_ENERGY));
            // D fills bed energy to 100 and also zeroes the coins.
            Do("key D");
            Assert.Equal(100f, PlayerPrefs.GetFloat(Constants.BEDROOM_ENERGY));
            Assert.Equal(0, Coins);
            Do("key Space");
            Assert.True(LivingRoom.instance.wheelOfFortune.activeSelf);

            // Any old screenshot folder is removed first so Single finds exactly the file S
            // writes. S also credits 100 coins, from 0 to 100, and the image must match the screen
            // size.
            string folder = Path.Combine(Path.GetDirectoryName(Application.dataPath), "Screenshots");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Do("key S");
            Assert.Equal(100, Coins);
            string shot = Directory.GetFiles(folder, "*.png", SearchOption.AllDirectories).Single();
            var png = new Texture2D(2, 2);
            png.LoadImage(File.ReadAllBytes(shot));
            Assert.Equal((Screen.width, Screen.height), (png.width, png.height));
            Directory.Delete(folder, true);

            // R deletes the saved preferences, coins included.
            Do("key R");
            Assert.False(PlayerPrefs.HasKey(Constants.COINS));
        }
        finally { Scenes.DeveloperObjects = false; }
    }
}
