/*
 * Drives the game through scripted commands (taps, waits, keys, mouse moves) and checks printed
 * state, saved PlayerPrefs and logged output for balances, vehicle purchases, store billing,
 * sound, energy, camera and splash. The helpers share GameTest's Run and Output: Win plays a
 * mission through to the menu, Shown captures one "show" command's text, and Buy sends a purchase
 * attempt followed by its success. Most tests set PlayerPrefs before Load so the scene reads those
 * values when it starts.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class ShopAndSoundTests : GameTest
{
    /// <summary>
    /// The waits let each scene settle, so the contacts only arrive after Play has opened the
    /// level, and the return tap only comes once the win screen is up.
    /// </summary>
    static void Win(string mission, params string[] contacts)
    {
        Run("tap " + mission, "tap Play", "wait 0.2");
        Run(contacts);
        Run("wait 0.1", "tap WonToMenu", "wait 0.5");
    }

    string Shown()
    {
        // Taking the output length before "show" makes Substring return only that command's text,
        // so an assertion cannot match a line printed earlier.
        int start = Output.ToString().Length;
        Run("show");
        return Output.ToString().Substring(start);
    }

    static void Buy(string key, params OfferCost[] costs)
    {
        var offer = new Offer();
        offer.Costs.AddRange(costs);
        // TryPurchaseItem must come first so the offer is pending when ItemPurchaseSucceed reports
        // the item; EUR selects which of the offer's costs is reported.
        BFStoreEvents.TryPurchaseItem(offer, CurrencyKeys.EUR);
        // Quantity 100 is what test 3 sees added as 100 coins.
        BFStoreEvents.ItemPurchaseSucceed(new Item { Key = key, Quantity = 100 });
    }

    static OfferCost Cost(CurrencyKeys currency, float cost)
    {
        return new OfferCost { Currency = currency, Cost = cost };
    }

    // 1: balances load, take a contract's pay and a price, are saved; earned cash goes to the leaderboard.
    [Fact]
    public void BalancesLoadChangeAndSave()
    {
        PlayerPrefs.SetInt("Coins", 5);
        PlayerPrefs.SetInt("Cash", 200);
        Load("Menu");
        Assert.Contains("coins 5, cash 200", Shown());
        Win("Mission", "enter Roller Road", "enter Roller Road#2", "enter Roller Road#3");
        // The win pays 1 coin and 1000 cash: 5 becomes 6 coins and 200 becomes 1,200 cash.
        Assert.Contains("coins 6, cash 1,200", Shown());
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalCash"));
        Assert.Contains("score 1000 not reported", Output.ToString());
        Run("tap BuyLoader");
        // The loader costs 1000 cash, so 1,200 drops to 200.
        Assert.Contains("coins 6, cash 200", Shown());
        Assert.Equal(200, PlayerPrefs.GetInt("Cash"));
    }

    // 2: buying a vehicle with enough, too little, and the debug grant.
    [Fact]
    public void BuyingVehicles()
    {
        PlayerPrefs.SetInt("Cash", 1000);
        Load("Menu");
        Run("tap Mission#2");
        // Mission#2 cannot be played until the loader is owned.
        Assert.False(Find<UIButton>("Play").isEnabled);
        Run("tap BuyLoader", "tap Mission#2");
        Assert.True(Find<UIButton>("Play").isEnabled);
        // With all 1000 cash spent on the loader, the mixer cannot be afforded, and 0.3 s later
        // the NotEnough tween is mid-fade.
        Run("tap BuyMixer", "wait 0.3");
        Assert.InRange(Find<TweenAlpha>("NotEnough").value, 0.1f, 0.9f);
        Run("tap DebugCrane");
        // Cash is 0 after the loader, yet the crane is owned, so the debug grant costs nothing.
        Assert.Equal(new[] { 0, 1, 0, 1 }, new[] { "Cash", "VehicleLOADER", "VehicleMIXER", "VehicleCRANE" }.Select(k => PlayerPrefs.GetInt(k)));
    }

    // 3: a store purchase reported by the billing stand-in adds its coins and sends the analytics event.
    [Fact]
    public void StorePurchaseAddsCoins()
    {
        Load("Menu");
        Run("wait 1");
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Buy("coins-100", Cost(CurrencyKeys.EUR, 2.5f));
        Assert.Contains("coins 100, cash 0", Shown());
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Assert.Contains("Analytics: business Purchase coins-100, USD, 250", Output.ToString());
    }

    // 4: saved sound settings set the mixer, the toggles flip them, the music plays on, a click sounds.
    [Fact]
    public void SoundFollowsSettings()
    {
        PlayerPrefs.SetInt(Preferences.PREF_MUSIC_ON, 0);
        PlayerPrefs.SetInt(Preferences.PREF_SOUND_ON, 0);
        Load("Menu");
        // A saved 0 maps each mixer channel to -80 dB, and on maps to 0 dB.
        Assert.Contains("music -80 dB, sound -80 dB", Shown());
        Run("tap MusicToggle", "tap SoundToggle");
        Assert.Contains("music 0 dB, sound 0 dB", Shown());
        // The product is 1 only when both settings were saved as 1.
        Assert.Equal(1, PlayerPrefs.GetInt(Preferences.PREF_MUSIC_ON) * PlayerPrefs.GetInt(Preferences.PREF_SOUND_ON));
        Run("wait 41", "tap BuyLoader");
        // After 41 s the log shows two theme starts, meaning the music moved on to another track.
        Assert.Equal(2, Output.ToString().Split("Playing theme-").Length - 1);
        Assert.Contains("Playing once click", Output.ToString());
    }

    // 5: a click on the energy button spends one, shown and kept.
    [Fact]
    public void EnergyClickSpendsOne()
    {
        Load("Menu");
        Run("tap UseEnergy");
        // Reloading the menu shows the spent energy was saved, one below the start.
        Load("Menu");
        Assert.Equal("4", Text("EnergyBar"));
    }

    // 6: in a level, the key binder pauses and the edge effect draws each frame.
    [Fact]
    public void LevelKeyAndEdgeEffect()
    {
        Load("Menu");
        Play("Level1", Job(MissionType.LOADER, 3));
        // Counting blits before the key press isolates the single frame drawn after it.
        int blits = Graphics.Blits;
        Run("key Escape");
        Assert.True(Find<Transform>("PauseMenu").gameObject.activeInHierarchy);
        Assert.Equal(blits + 1, Graphics.Blits);
        Assert.Equal("EdgeDetect", Graphics.LastMaterial.shader.name);
        Assert.Equal(0.04f, (float)Graphics.LastMaterial.Properties["_Treshold"], 4);
    }

    // 6: on the map, the store link opens, the colour ramp draws and mouse look turns the camera.
    [Fact]
    public void MenuLinkRampAndMouseLook()
    {
        Load("Menu");
        // Each mouse unit turns 15 degrees, with pitch inverted: a y of 2 gives -30, shown as 330,
        // and an x of 1 gives a yaw of 15.
        Run("tap RateUs", "mouse 1 2");
        Assert.Contains("Opening https://example.com/store/android/construction-game", Output.ToString());
        Assert.Equal("ramp", Graphics.LastMaterial.Properties["_RampTex"].ToString());
        Vector3 angles = Find<Transform>("Main Camera").localEulerAngles;
        // Rounding to two places absorbs float error in the Euler angles.
        Assert.Equal(new[] { 330f, 15f }, new[] { (float)System.Math.Round(angles.x, 2), (float)System.Math.Round(angles.y, 2) });
    }

    // 6: the splash fades the logo, then loads the map.
    [Fact]
    public void SplashFadesThenLoadsMap()
    {
        Load("Splash");
        Run("wait 1.2");
        // At 1.2 s the logo is mid-fade; by 3.2 s the map has loaded.
        Assert.InRange(Find<TweenAlpha>("Logo").value, 0.1f, 0.9f);
        Run("wait 2");
        Assert.Equal("Menu", Engine.SceneName);
    }

    [Fact]
    public void SpentCashNeverLowersTheReportedTotal()
    {
        PlayerPrefs.SetInt("Cash", 3000);
        PlayerPrefs.SetInt("TotalCash", 500);
        Load("Menu");
        Run("tap BuyCrane");
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
        // Spending all 3000 leaves TotalCash at 500 and nothing is reported, because only earned
        // cash counts.
        Assert.Equal(500, PlayerPrefs.GetInt("TotalCash"));
        Assert.DoesNotContain("Leaderboard", Output.ToString());
    }

    [Fact]
    public void CoinPriceNeedsTheWholePrice()
    {
        PlayerPrefs.SetInt("Coins", 19);
        Load("Menu");
        // 19 coins fall one short of the excavator's price of 20.
        Run("tap BuyExcavator");
        Assert.Equal(0, PlayerPrefs.GetInt("VehicleEXCAVATOR"));
        // Adding one coin makes 20, so the purchase goes through and leaves 0.
        GameEvents.CoinBalanceChanged(1);
        Run("tap BuyExcavator");
        Assert.Equal(1, PlayerPrefs.GetInt("VehicleEXCAVATOR"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void StoreCostIsTheChosenCurrencysInHundredths()
    {
        Load("Menu");
        Buy("a", Cost(CurrencyKeys.USD, 0.99f), Cost(CurrencyKeys.EUR, 4.99f));
        Buy("b", Cost(CurrencyKeys.USD, 3f));
        // Offer a reports its EUR 4.99 as 499 hundredths rather than its USD 0.99.
        Assert.Contains("Purchase a, USD, 499", Output.ToString());
        Assert.Contains("Purchase b, USD, 499", Output.ToString());
    }

    [Fact]
    public void MissingSoundSettingsCountAsOn()
    {
        Load("Menu");
        // With nothing saved, both channels start on.
        Assert.Contains("music 0 dB, sound 0 dB", Shown());
        Run("tap MusicToggle", "tap SoundToggle");
        Assert.Contains("music -80 dB, sound -80 dB", Shown());
        // The default of 1 means the sum is 0 only if both toggles saved 0.
        Assert.Equal(0, PlayerPrefs.GetInt(Preferences.PREF_MUSIC_ON, 1) + PlayerPrefs.GetInt(Preferences.PREF_SOUND_ON, 1));
    }

    [Fact]
    public void EnergyStopsAtZero()
    {
        Load("Menu");
        // Six taps from a start of five: the sixth leaves the bar at 0.
        Run(Enumerable.Repeat("tap UseEnergy", 6).ToArray());
        Assert.Equal("0", Text("EnergyBar"));
    }

    [Fact]
    public void MouseLookClampsPitch()
    {
        Load("Menu");
        Run("mouse 0 10");
        // Ten units down would be -150 degrees, so the pitch clamps at -60, shown as 300.
        Assert.Equal(300, Find<Transform>("Main Camera").localEulerAngles.x, 2);
        Run("mouse 0 -20");
        // From -60, twenty units up gives 240, which clamps to 60.
        Assert.Equal(60, Find<Transform>("Main Camera").localEulerAngles.x, 2);
    }

    [Fact]
    public void FailedPushLogsItsMessage()
    {
        Load("Menu");
        // Port 0 gets a free port; stopping the listener leaves it closed, so the request is
        // refused.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var push = Find<SendPushRequest>("Push");
        push.Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        // Enabling the component sends the request, and its failure message is logged.
        push.enabled = true;
        Assert.Contains("Connection refused", Output.ToString());
    }
}
