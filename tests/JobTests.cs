/*
 * Tests that walk through each player-facing job of the game one at a time: the menu, choosing a
 * dummy, the garage, the settings sliders, the level select with its locks and rewarded ads, the
 * head-on round, and the crash scenes. Each test inherits a freshly reset engine and empty
 * PlayerPrefs from Scene, builds a scene through Open or Add, and drives it by calling handlers,
 * sending engine messages or advancing time with Engine.Run and Engine.Frame. Results are read
 * back from component state, PlayerPrefs, the list of loaded scene names, and the engine's record
 * of opened links and logged events.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Host;

/// <summary>
/// One test for each job of the game, as a new player meets it.
/// </summary>
public class JobTests : Scene
{
    [Fact]
    public void MenuDrive()
    {
        // With empty PlayerPrefs this counts as a first launch, so Drive is expected to switch to
        // simulator behaviour and send the player to dummy choice instead of the garage that a
        // later launch gets.
        var menu = Open("Menu", Host.Menu);

        menu.DriveButton();

        Assert.Equal(RCC_Settings.BehaviorType.Simulator, RCC_Settings.Instance.behaviorType);
        Assert.Equal("ManekenChoose", loaded.Last());
    }

    [Fact]
    public void MenuLinks()
    {
        // The expected store links below are these two names with spaces and the apostrophe
        // removed, so changing either name changes the expected links.
        Application.companyName = "Crash Lab Games";
        Application.productName = "Dummy's Crash Test";
        var menu = Add<Menu>("Menu");

        menu.RateUs();
        menu.MoreGames();
        menu.PrivacyPolicy();

        Assert.Equal(new[] {
            "https://play.google.com/store/apps/details?id=com.CrashLabGames.DummysCrashTest",
            "https://play.google.com/store/apps/developer?id=CrashLabGames",
            "https://privacy-policy.example/" }, Engine.Opened);
        // Only rate us and more games log an event; the privacy policy opens its page without one.
        Assert.Equal(new[] { "MENU: rate us pressed", "MENU: more games pressed" }, Engine.Events);
    }

    [Fact]
    public void DummyChoice()
    {
        var choose = Open("ManekenChoose", Host.ManekenChoose);

        // Each call is followed by 5 s so the dummy stand can settle: one step back leaves it at x
        // 20, and two steps forward then leave it at x 10.
        choose.PreviousManeken();
        Engine.Run(5);
        Assert.True(Vector3.Distance(At(20, 1, -3), choose.CS.transform.position) < 0.01f);
        choose.NextManeken();
        choose.NextManeken();
        Engine.Run(5);
        Assert.True(Vector3.Distance(At(10, 1, -3), choose.CS.transform.position) < 0.01f);

        // The net result of one step back and two forward is stored as dummy index 1. The garage
        // loads and the choice canvas is hidden.
        choose.ChooseManeken();
        Assert.Equal(1, PlayerPrefs.GetInt("Maneken"));
        Assert.Equal("garage", loaded.Last());
        Assert.False(choose.Canvas.activeSelf);
    }

    [Fact]
    public void GarageArrival()
    {
        // Index 2 is expected to leave only the third of the loader's dummies active.
        PlayerPrefs.SetInt("Maneken", 2);
        Open("Menu", Host.Menu);
        // On a first launch the menu has no rate-us checks; RuleTests shows they appear after two
        // garage visits.
        Assert.Null(Object.FindObjectOfType<menuRateUsCheck>());
        Assert.Null(Object.FindObjectOfType<rateUsMenuCheck>());

        Open("garage", Host.Garage);
        var loader = Object.FindObjectOfType<ManekenLoader>();

        // The first garage visit places the loader at z 4 and clears FirstLaunch, which later
        // changes the Drive target, the graphics default and the rate-us checks.
        Assert.Equal(At(0, 0, 4), loader.transform.position);
        Assert.Equal(new[] { false, false, true }, loader.Manekens.Select(m => m.activeSelf));
        Assert.Equal(0, PlayerPrefs.GetInt("FirstLaunch", 1));
    }

    [Fact]
    public void GraphicsQuality()
    {
        // Level 2 is set beforehand to show that a first launch overrides it with level 0, named
        // "low".
        QualitySettings.SetQualityLevel(2, false);
        Open("Menu", Host.Menu);
        var graphics = Object.FindObjectOfType<GraphicSlider>();

        Assert.Equal(0, graphics.qualitySlider.value);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal("low", graphics.qualityName.text);
    }

    [Fact]
    public void MusicVolume()
    {
        Open("Menu", Host.Menu);
        var music = Object.FindObjectOfType<MusicVolumeSlider>();
        // The default slider value of 20 maps to a sound manager volume of 0.2, so the volume is
        // the slider value divided by 100.
        Assert.Equal(20, music.volumeSlider.value);
        Assert.Equal(0.2f, SoundManager.GetMusicVolume());

        music.volumeSlider.value = 70;
        music.SetMusicVolumeBySlider();
        // The slider is moved to 0 without calling the setter, then the object is re-enabled. The
        // slider comes back as the stored 70, so only SetMusicVolumeBySlider saves a value.
        music.volumeSlider.value = 0;
        music.gameObject.SetActive(false);
        music.gameObject.SetActive(true);

        Assert.Equal(70, PlayerPrefs.GetInt("MusicVolume"));
        Assert.Equal(0.7f, SoundManager.GetMusicVolume());
        Assert.Equal(70, music.volumeSlider.value);
    }

    [Fact]
    public void LevelSelectBrowse()
    {
        // 140 of the first level's 200 km/h target earns two stars. The first level has Previous
        // disabled and no lock icon.
        PlayerPrefs.SetInt("CrashTestWallMaxSpeed", 140);
        var select = Open("garage", Host.LevelSelect);
        Assert.Equal("crash test", select.Name.text);
        Assert.Equal("progress: 140/200 km/h", select.Progress.text);
        Assert.Equal(2, Full(select.Stars));
        Assert.False(select.previous.interactable);
        Assert.False(select.IconblockObj.activeSelf);

        // Seven steps reach the eighth and last level, where Next is disabled. It is locked, and
        // the label shows stars held over stars needed: 2 from the first level against 15.
        for (int i = 0; i < 7; i++) select.NextLevel();

        Assert.Equal("side impact 2 cars", select.Name.text);
        Assert.Equal(0, Full(select.Stars));
        Assert.False(select.next.interactable);
        Assert.True(select.previous.interactable);
        Assert.True(select.IconblockObj.activeSelf);
        Assert.Equal("2/15", select.starsReqiuredCountText.text);
    }

    [Fact]
    public void LevelSelectPlay()
    {
        var select = Open("garage", Host.LevelSelect);
        // One step lands on the second level, which is open on fresh prefs, so loading goes
        // straight to its scene.
        select.NextLevel();

        select.LoadLevel();

        Assert.Equal("ManyWallsCrashTest", loaded.Last());
    }

    [Fact]
    public void LockedLevelAndRewardedVideo()
    {
        var select = Open("garage", Host.LevelSelect);
        // Three steps reach the fourth level, which is locked on fresh prefs, so LoadLevel opens
        // the ad panel instead of a scene.
        for (int i = 0; i < 3; i++) select.NextLevel();
        select.LoadLevel();
        var panel = BlockAdPanel.Instance;
        Assert.True(select.AdBlockPanel.activeSelf);

        // The first call happens with no ad made ready. A skipped ad only reloads the garage and
        // leaves the no-internet panel hidden.
        panel.OpenLvlWithRewardedAd();
        Advertisement.MakeReady("levelOpenRewardVideo", ShowResult.Skipped);
        panel.OpenLvlWithRewardedAd();
        Assert.Equal("garage", loaded.Last());
        Assert.False(panel.noInternetPanel.activeSelf);

        // A failed ad swaps the panel's content for the no-internet panel.
        Advertisement.MakeReady("levelOpenRewardVideo", ShowResult.Failed);
        panel.OpenLvlWithRewardedAd();
        Assert.True(panel.noInternetPanel.activeSelf);
        Assert.False(panel.blockAdPanelContent.activeSelf);

        // Only a finished ad loads the locked level.
        Advertisement.MakeReady("levelOpenRewardVideo", ShowResult.Finished);
        panel.OpenLvlWithRewardedAd();
        Assert.Equal("HeadOnCarCrashTest", loaded.Last());
    }

    [Fact]
    public void HeadOnCarCrashRound()
    {
        var round = HeadOn();
        // With no stored best the label reads 0 of the 150 km/h target.
        Assert.Equal("0/150 km/h", round.bestResult.text);
        Engine.Run(0.2f);
        Assert.Equal(RCC_Camera.CameraMode.CINEMATIC, Object.FindObjectOfType<RCC_Camera>().cameraMode);

        // 0.4 s after GameStart the camera has switched from cinematic to third-person but
        // controls are still hidden. The controls, the dashboard and the bot appear within a
        // further 3 s.
        round.GameStart();
        Engine.Run(0.4f);
        Assert.Equal(RCC_Camera.CameraMode.TPS, Object.FindObjectOfType<RCC_Camera>().cameraMode);
        Assert.False(round.control.activeSelf);
        Engine.Run(3);
        Assert.True(round.control.activeSelf && round.dashboard.activeSelf && Bot.enabled);

        // The crash is detected from the bot's distance. At 36 units time runs normally; at 34 it
        // drops to 0.1, the end camera takes over, and the RCC camera and dashboard go away.
        // Scene.Crash uses 35 as the limit.
        Car.speed = 120;
        BotCarContainer.Instance.currCar.position = At(0, 0, 36);
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        BotCarContainer.Instance.currCar.position = At(0, 0, 34);
        Engine.Frame();
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(round.endCam.activeSelf);
        Assert.False(round.dashboard.activeSelf);
        Assert.Null(Object.FindObjectOfType<RCC_Camera>());

        // The round end panel is still closed after 9.9 s and open after 10.1 s. Then time returns
        // to normal, 120 is saved as the best, and 120 of 150 shows two stars.
        Engine.Run(9.9f);
        Assert.False(round.roundEndPanel.activeSelf);
        Engine.Run(0.2f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(120, PlayerPrefs.GetFloat("HeadOnCarCrashSpeed"));
        Assert.Equal(2, Full(GameEndPanel.Instance.Stars));
        Assert.Equal("120/150 km/h", GameEndPanel.Instance.currentResult.text);
        Assert.Equal("speed: 120km/h", round.CrashSpeedString.text);
        // The slices skip the 13-character "deformation: " and 10-character "survival: " prefixes
        // that Scene writes into these texts, and drop the last character, leaving only the
        // number.
        Assert.InRange(float.Parse(round.CarDeformString.text[13..^1]), 36, 100);
        Assert.InRange(float.Parse(round.ChanceToSurviveString.text[10..^1]), 0, 40);
        Assert.Equal("gameEnd", round.roundEndPanel.GetComponent<Animator>().trigger);
        Assert.False(Car.canControl || Bot.enabled);
        Assert.False(round.rateUsPanel.activeSelf);
        // Console output is captured for one second and restored before the asserts. During that
        // second the rate-us panel opens and exactly one line reports that no 'video' ad is ready.
        var log = new System.IO.StringWriter();
        var output = System.Console.Out;
        System.Console.SetOut(log);
        Engine.Run(1);
        System.Console.SetOut(output);
        Assert.True(round.rateUsPanel.activeSelf);
        Assert.Single(log.ToString().Split('\n'), line => line.StartsWith("Advertisement: no ad ready for 'video'"));
    }

    [Fact]
    public void HeadOnRoundButtons()
    {
        var round = HeadOn();

        round.Restart();
        round.Back2Garage();
        round.Quit2Menu();

        // Skip(1) drops the scene HeadOn itself loaded. Restart reloads the head-on scene,
        // Back2Garage loads "garage 1" and Quit2Menu loads "garage"; the RCC canvas ends up
        // hidden.
        Assert.Equal(new[] { "HeadOnCarCrashTest", "garage 1", "garage" }, loaded.Skip(1));
        Assert.False(round.RCCCAVNAS.activeSelf);
    }

    [Fact]
    public void WallCrashTest()
    {
        var impact = Open("WallCrashTest", () => Host.WallCrashTest(150));
        var ragdoll = impact.ejectedDriver;
        // The ragdoll starts at z 2 so the expected z 7 after ejection shows it being moved.
        ragdoll.transform.position = At(0, 1, 2);

        // Neither the trigger nor a collision with an untagged object ejects the driver. Only the
        // object tagged by Wall does.
        impact.gameObject.SendMessage("OnTriggerEnter", Obj("trigger").AddComponent<Collider>());
        impact.gameObject.SendMessage("OnCollisionEnter", new Collision(Obj("wall")));
        Assert.True(impact.driver.activeSelf);
        impact.gameObject.SendMessage("OnCollisionEnter", new Collision(Wall()));

        // The saved best equals the 150 passed to the builder. Ejection sets the time scale to 0.4
        // and gives the hips a z velocity of 135, which is 0.9 × 150.
        Assert.Equal(150, PlayerPrefs.GetInt("CrashTestWallMaxSpeed"));
        Assert.Equal(0.4f, Time.timeScale);
        Assert.False(CrashTestGameController.Instance.controls.activeSelf || CrashTestGameController.Instance.pauseBtn.activeSelf);
        Assert.False(impact.driver.activeSelf || impact.GetComponent<CarManeken>().Maneken.activeSelf);
        Assert.True(ragdoll.gameObject.activeSelf && impact.CamFol.gameObject.activeSelf);
        Assert.Null(ragdoll.transform.parent);
        Assert.Equal(At(0, 1, 7), ragdoll.transform.position);
        Assert.Same(ragdoll.hips.transform, impact.CamFol.target);
        Assert.Equal(135f, ragdoll.hips.velocity.z, 3);

        // Pressing Space after ejection leaves the ragdoll where it is.
        Engine.PressKey(KeyCode.Space);
        Engine.Frame();
        Assert.Equal(At(0, 1, 7), ragdoll.transform.position);
    }

    [Fact]
    public void ManyWalls()
    {
        var controller = Add<ManyWallsCTGameController>("GameController", c => c.wallsText = Add<Text>("walls"));
        var walls = Enumerable.Range(0, 3).Select(i => Add<wallCounter>("wall")).ToArray();
        var trigger = Add<preWalltrigger>("preWall");
        Engine.Frame();

        // Every collision counts, including the repeat on wall 0, so three walls give 4. The total
        // is saved and shown once fallTime has passed.
        trigger.gameObject.SendMessage("OnTriggerEnter");
        foreach (var wall in walls) wall.gameObject.SendMessage("OnCollisionEnter");
        walls[0].gameObject.SendMessage("OnCollisionEnter");
        Engine.Run(controller.fallTime + 0.1f);

        Assert.Equal(4, PlayerPrefs.GetInt("WallsCrashed"));
        Assert.Equal("4", controller.wallsText.text);
    }

    [Fact]
    public void GlassWalls()
    {
        var controller = Add<glassWallGameController>("GameController", c => c.countText = Add<Text>("count"));
        var glass = Add<glassesCounter>("glass");

        // Each car collision with the glass adds one, so two hits show "2".
        glass.gameObject.SendMessage("OnCollisionEnter", new Collision(Obj("car")));
        glass.gameObject.SendMessage("OnCollisionEnter", new Collision(Obj("car")));

        Assert.Equal("2", controller.countText.text);
    }

    [Fact]
    public void CheckpointCourse()
    {
        var checkpoints = Enumerable.Range(0, 3).Select(i => Add<checkPointTrigger>("cp").transform).ToArray();
        checkpoints[0].position = At(10, 0, 0);
        var arrow = Add<ArrowScript>("arrow");
        Add<CPController>("CPController", c =>
        {
            c.CheckPoints = checkpoints;
            c.UICAM = Obj("UICAM", false);
            c.arrow = arrow.gameObject;
        });
        var bot = Add<RCC_AICarController>("bot", b => b.enabled = false);
        Add<BotLoader>("BotLoader", b => b.bot = bot);
        var player = Obj("player");
        player.tag = "Player";
        // After 0.04 s only the first checkpoint is active, and the arrow at the origin points
        // toward it at x 10, along +x.
        Engine.Run(0.04f);
        Assert.Equal(new[] { true, false, false }, checkpoints.Select(c => c.gameObject.activeSelf));
        Assert.True(arrow.gameObject.activeSelf);
        Assert.Equal(At(1, 0, 0), arrow.transform.forward);

        // A bot entering the checkpoint enables the bot car but does not advance the course.
        checkpoints[0].gameObject.SendMessage("OnTriggerEnter", Obj("bot collider").AddComponent<Collider>());
        Assert.True(bot.enabled);
        Assert.Same(checkpoints[0], CPController.Instance.currCP);

        // The player entering hides the first checkpoint and makes the second active and current.
        checkpoints[0].gameObject.SendMessage("OnTriggerEnter", player.AddComponent<Collider>());
        Assert.Equal(new[] { false, true, false }, checkpoints.Select(c => c.gameObject.activeSelf));
        Assert.Same(checkpoints[1], CPController.Instance.currCP);

        // Entering a CityCP trigger also advances the course, here to the third checkpoint.
        var city = Add<CityCP>("city cp");
        city.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.Same(checkpoints[2], CPController.Instance.currCP);
    }

    [Fact]
    public void DesertProps()
    {
        var controller = Add<DesertGameCntrl>("GameController", c => c.countText = Add<Text>("count"));
        var prop = Add<DesertProps>("prop");
        var trigger = Add<DesertPropsTrigger>("prop trigger");
        Engine.Frame();

        // Two prop hits plus one trigger entry after its five-second delay give 3.
        prop.gameObject.SendMessage("OnCollisionEnter");
        prop.gameObject.SendMessage("OnCollisionEnter");
        Engine.Run(5.1f);
        trigger.gameObject.SendMessage("OnTriggerEnter");
        Assert.Equal("3", controller.countText.text);

        // The trigger is destroyed between 2.9 and 3.1 s after counting. Unity's bool conversion
        // turns false for a destroyed object.
        Engine.Run(2.9f);
        Assert.True(trigger);
        Engine.Run(0.2f);
        Assert.False(trigger);
    }

    [Fact]
    public void GarageWalls()
    {
        var controller = Add<WallsController>("WallsController", c => c.countText = Add<Text>("count"));
        var wall = Add<GarageWallHit>("wall");

        // Every hit counts, repeats included.
        wall.gameObject.SendMessage("OnCollisionEnter");
        wall.gameObject.SendMessage("OnCollisionEnter");

        Assert.Equal("2", controller.countText.text);
    }

    [Fact]
    public void DebrisAndTimedObjects()
    {
        var debris = Add<FracturedPieces>("debris");
        var timed = Add<SelfDestructionByTimer>("timed");

        // Both objects destroy themselves between 0.9 and 1.1 s.
        Engine.Run(0.9f);
        Assert.True(debris && timed);
        Engine.Run(0.2f);
        Assert.False(debris || timed);
    }

    [Fact]
    public void CameraFollow()
    {
        // With no target the camera keeps facing +z. Once a target sits at x 5, it turns to face
        // +x.
        var follow = Add<CameraFollow>("camera");
        Engine.Frame();
        Assert.Equal(At(0, 0, 1), follow.transform.forward);

        follow.target = Obj("target").transform;
        follow.target.position = At(5, 0, 0);
        Engine.Frame();

        Assert.Equal(At(1, 0, 0), follow.transform.forward);
    }
}
