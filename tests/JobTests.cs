using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// The scripts share static state (Input, PlayerPrefs, AdMobAds, levelsNumber).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    static CarControlCS Car(bool mobileInput)
    {
        var control = Program.Car().GetComponent<CarControlCS>();
        control.mobileInput = mobileInput;
        // Touches are cleared because an earlier touch test leaves its array in the static Input.
        Input.touches = new Touch[0];
        return control;
    }

    /// <summary>
    /// One pixel inside a quarter of the screen: column 3 gives x = 3 * 1280 / 4 + 1 = 961, column
    /// 0 gives x = 1.
    /// </summary>
    static Touch TouchAt(int column) => new Touch { phase = TouchPhase.Stationary, position = new Vector2(column * Screen.width / 4 + 1, 0) };

    static void Step(CarControlCS control) => control.gameObject.SendMessage("FixedUpdate");

    /// <summary>
    /// Torque is checked on all four wheels, steering only on wheels 0 and 1.
    /// </summary>
    static void AssertWheels(CarControlCS control, float torque, float steer)
    {
        foreach (var wheel in control.wheels) Assert.Equal(torque, wheel.motorTorque);
        Assert.Equal(steer, control.wheels[0].steerAngle);
        Assert.Equal(steer, control.wheels[1].steerAngle);
    }

    [Fact]
    public void ExampleDrivesLevelOneToCompletion()
    {
        PlayerPrefs.SetInt("LevelsLock", 0);
        Program.Main(new[] { "1" });
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsLock"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void KeysDriveAndHandbrake()
    {
        var control = Car(false);
        Input.axes["Vertical"] = 0.5f;
        Input.axes["Horizontal"] = -1;
        Input.buttons.Add("Jump");
        Step(control);
        // Half throttle gives 500, so full throttle is 1000; a full left axis of -1 gives the
        // car's maxSteer of 30 as -30.
        AssertWheels(control, 500, -30);
        foreach (var wheel in control.wheels) Assert.Equal(control.handBrakeTorque, wheel.brakeTorque);

        Input.buttons.Remove("Jump");
        Step(control);
        foreach (var wheel in control.wheels) Assert.Equal(0, wheel.brakeTorque);
    }

    [Fact]
    public void StationaryTouchDrivesByColumnAndEndedTouchStops()
    {
        var control = Car(true);
        Input.touches = new[] { TouchAt(3), TouchAt(0) };
        // Held touches combine: column 3 accelerates and column 0 steers left, then column 2
        // reverses and column 1 steers right.
        Step(control);
        AssertWheels(control, 1000, -30);
        Input.touches = new[] { TouchAt(2), TouchAt(1) };
        Step(control);
        AssertWheels(control, -1000, 30);

        Input.touches = new[] { new Touch { phase = TouchPhase.Ended } };
        Step(control);
        AssertWheels(control, 0, 0);
    }

    [Fact]
    public void OnScreenButtonsDrive()
    {
        var control = Car(true);
        control.Accelerate(true);
        control.LeftMove(true);
        Step(control);
        AssertWheels(control, 1000, -30);

        // Releasing the reverse button zeroes the torque even though Accelerate was pressed, while
        // the left steer stays held.
        control.DownAccelerate(false);
        Step(control);
        AssertWheels(control, 0, -30);
    }

    [Fact]
    public void SpeedIsInMphAndCappedBothWays()
    {
        var control = Car(false);
        var body = control.GetComponent<Rigidbody>();
        body.velocity = new Vector3(0, 0, 20);
        Step(control);
        // 20 m/s reads as 44.7 mph (20 * 2.2369 = 44.74), and this speed is left unchanged.
        Assert.Equal(44.7, control.currentSpeed, 1);
        Assert.Equal(20, body.velocity.z);

        body.velocity = new Vector3(0, 0, 70);
        // Both readings past the cap are 99% of the velocity before the step: 70 gives 69.3 and
        // -30 gives -29.7.
        Step(control);
        Assert.Equal(69.3, body.velocity.z, 3);

        body.velocity = new Vector3(0, 0, -30);
        Step(control);
        Assert.Equal(-29.7, body.velocity.z, 3);
    }

    [Fact]
    public void EnginePitchFollowsGears()
    {
        var control = Car(false);
        control.GearRatio = new float[] { 20, 40, 60 };
        var engine = control.GetComponent<AudioSource>();
        // 50 / 2.2369363 m/s is 50 mph by the conversion above; the same pitch is expected again
        // at 5 m/s, about 11.2 mph.
        control.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 50 / 2.2369363f);
        Step(control);
        Assert.Equal(2.3, engine.pitch, 3);

        control.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
        Step(control);
        Assert.Equal(2.3, engine.pitch, 3);
    }

    [Fact]
    public void TiresTakeWheelPosesAndStartSetsBalance()
    {
        var control = Car(false);
        control.centerOfGravity = new Vector3(0, -0.5f, 0.2f);
        control.gameObject.SendMessage("Start");
        Assert.Equal(control.centerOfGravity, control.GetComponent<Rigidbody>().centerOfMass);

        // A unit quaternion (0.36 + 0.64 = 1) that differs from the identity each transform starts
        // with, so a copy shows.
        var pose = new Quaternion(0.6f, 0, 0, 0.8f);
        for (int i = 0; i < 4; i++)
        {
            control.wheels[i].transform.position = new Vector3(i, 0, 1);
            control.wheels[i].transform.rotation = pose;
        }
        Step(control);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(new Vector3(i, 0, 1), control.tires[i].transform.position);
            Assert.Equal(pose, control.tires[i].transform.rotation);
        }
    }

    [Fact]
    public void TrafficAheadWarnsOncePerSighting()
    {
        GameObject car = Program.Car();
        AudioSource warning = car.GetComponent<CarDetection>().audiosource;
        GameObject other = Program.Thing("trafic", 0, 15);
        void See(float z, bool plays)
        {
            other.transform.position = new Vector3(0, 0, z);
            car.SendMessage("Update");
            Assert.Equal(plays, warning.isPlaying);
        }
        // The car sits at the origin: traffic 15 ahead or 5 behind is not warned of, 8 ahead
        // starts the warning, back out at 15 stops it, and after a manual Stop the same sighting
        // does not restart it.
        See(15, false);
        See(-5, false);
        See(8, true);
        See(15, false);
        See(8, true);
        warning.Stop();
        See(8, false);

        warning.Play();
        other.tag = "Coin";
        See(8, false);
        // Takes the object out of the static scene list that every later test shares.
        Object.Destroy(other);
    }

    [Fact]
    public void CoinAddsCredits()
    {
        GameObject car = Program.Car();
        GameObject coin = Program.Thing("Coin", 0, 0);
        car.SendMessage("OnTriggerEnter", coin.GetComponent<Collider>());
        // Program.Car starts coinscore at 5, and one coin shows 7; the coin is destroyed, so it
        // tests false.
        Assert.Equal("Credits :7", car.GetComponent<CoinCatcher>().scoreText.text);
        Assert.False(coin);
    }

    // Selects the level, then plays it: coins, then the checkpoint.
    static CoinCatcher Play(int level, int levelsLock, int coins)
    {
        PlayerPrefs.SetInt("LevelsLock", levelsLock);
        new GameObject().AddComponent<LevelSlectionListener>().SelectLevel(level);
        AdMobAds.RequestInterstitial();
        // The counter is zeroed after the request so it covers only what the play shows, and
        // timeScale restored because a completed level leaves it at 0.
        InterstitialAd.shown = 0;
        Time.timeScale = 1;
        GameObject car = Program.Car();
        var catcher = car.GetComponent<CoinCatcher>();
        catcher.audio.Play();
        car.SendMessage("Start");
        for (int i = 0; i < coins; i++) car.SendMessage("OnTriggerEnter", Program.Thing("Coin", 0, 0).GetComponent<Collider>());
        car.SendMessage("OnTriggerEnter", Program.Thing("checkPoint", 0, 0).GetComponent<Collider>());
        return catcher;
    }

    [Fact]
    public void CheckpointCompletesLevelWithEnoughCredits()
    {
        // For level 1, four coins complete it and three do not: completion raises LevelsLock from
        // 1 to 2, swaps audio for audio2 and shows one interstitial.
        CoinCatcher catcher = Play(1, 1, 4);
        Assert.True(catcher.levelComplet.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsLock"));
        Assert.False(catcher.audio.isPlaying);
        Assert.True(catcher.audio2.isPlaying);
        Assert.Equal(1, InterstitialAd.shown);

        catcher = Play(1, 1, 3);
        Assert.False(catcher.levelComplet.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsLock"));
    }

    [Fact]
    public void ReplaySavesNothingButLastLevelAlwaysShowsAd()
    {
        // Replaying level 2 with LevelsLock at 4 leaves the lock at 4, keeps audio playing and
        // shows no ad; level 5 with lock 5 still shows one.
        CoinCatcher catcher = Play(2, 4, 5);
        Assert.True(catcher.levelComplet.gameObject.activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("LevelsLock"));
        Assert.True(catcher.audio.isPlaying);
        Assert.Equal(0, InterstitialAd.shown);

        catcher = Play(5, 5, 8);
        Assert.True(catcher.levelComplet.gameObject.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("LevelsLock"));
        Assert.Equal(1, InterstitialAd.shown);
    }

    [Fact]
    public void LevelOpensOnceUnlocked()
    {
        var menu = new GameObject().AddComponent<LevelSlectionListener>();
        PlayerPrefs.SetInt("LevelsLock", 0);
        menu.SelectLevel(1);
        Assert.Equal(1, LevelSlectionListener.levelsNumber);
        menu.SelectLevel(2);
        // The refused level 2 leaves levelsNumber at 1 rather than clearing it.
        Assert.Equal(1, LevelSlectionListener.levelsNumber);

        Play(2, 2, 5);
        Assert.Equal(2, LevelSlectionListener.levelsNumber);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelsLock"));
    }

    [Fact]
    public void InterstitialShowsOnlyOnceLoadedAndReloads()
    {
        AdMobAds._Instance = null;
        AdMobAds.OpenMainMenuAd = false;
        InterstitialAd.shown = 0;
        var ads = new GameObject();
        ads.AddComponent<AdMobAds>();
        ads.SendMessage("Start");
        AdMobAds.ShowInterstitial();
        AdMobAds.ShowInterstitial();
        Assert.Equal(2, InterstitialAd.shown);

        // An unloaded ad is shown neither by ShowInterstitial nor by the main-menu flag; once
        // loaded, the next Update shows it (3), the flag raised again shows another (4) and is
        // cleared.
        AdMobAds.interstitial = new InterstitialAd("not loaded yet");
        AdMobAds.ShowInterstitial();
        AdMobAds.OpenMainMenuAd = true;
        ads.SendMessage("Update");
        Assert.Equal(2, InterstitialAd.shown);

        AdMobAds.interstitial.LoadAd(new AdRequest.Builder().Build());
        ads.SendMessage("Update");
        AdMobAds.OpenMainMenuAd = true;
        ads.SendMessage("Update");
        Assert.Equal(4, InterstitialAd.shown);
        Assert.False(AdMobAds.OpenMainMenuAd);
    }

    [Fact]
    public void BannerFollowsRequests()
    {
        AdMobAds.RequestBanner();
        Assert.True(AdMobAds.bannerView.visible);
        AdMobAds.hideBanner();
        Assert.False(AdMobAds.bannerView.visible);
        AdMobAds.ShowBanner();
        Assert.True(AdMobAds.bannerView.visible);
        AdMobAds.DestroyBanner();
        Assert.True(AdMobAds.bannerView.destroyed);
    }
}
