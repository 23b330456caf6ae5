/*
 * Tests for the rules and branches behind the jobs in JobTests: how a later launch changes the
 * menu and graphics, the garage spawn order, the star totals that unlock levels, how PlayNext
 * wraps or stops at a lock, how a head-on round keeps its best and caps stars, one-time ejection
 * in the wall crash, checkpoint course completion, and the desert trigger's delay. Each test seeds
 * PlayerPrefs, builds a scene through Scene's helpers, and checks the resulting state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : Scene
{
    [Fact]
    public void MenuAfterFirstLaunch()
    {
        // FirstLaunch 0 marks a later launch: Drive goes straight to the garage, the behaviour
        // type stays Standard, and dummy choice is reached only through its own button.
        PlayerPrefs.SetInt("FirstLaunch", 0);
        var menu = Open("Menu", Host.Menu);

        menu.DriveButton();
        Assert.Equal("garage", loaded.Last());
        menu.ManekenChoose();
        Assert.Equal("ManekenChoose", loaded.Last());
        Assert.Equal(RCC_Settings.BehaviorType.Standard, RCC_Settings.Instance.behaviorType);
    }

    [Fact]
    public void GarageSpawnPoint1Then2AndRateUsShownAfter()
    {
        // A second garage visit moves the loader to z 8 instead of 4. After it, the menu has both
        // rate-us checks.
        Open("garage", Host.Garage);
        Open("garage", Host.Garage);
        Assert.Equal(At(0, 0, 8), Object.FindObjectOfType<ManekenLoader>().transform.position);

        Open("Menu", Host.Menu);
        Assert.NotNull(Object.FindObjectOfType<menuRateUsCheck>());
        Assert.NotNull(Object.FindObjectOfType<rateUsMenuCheck>());
    }

    [Fact]
    public void GraphicsLaterLaunch()
    {
        PlayerPrefs.SetInt("FirstLaunch", 0);
        // On a later launch the stored level 2 is kept and named "high". Setting the slider to 1
        // applies medium.
        QualitySettings.SetQualityLevel(2, false);
        Open("Menu", Host.Menu);
        var graphics = Object.FindObjectOfType<GraphicSlider>();
        Assert.Equal("high", graphics.qualityName.text);

        graphics.qualitySlider.value = 1;
        graphics.ChangeQualityLevel();
        graphics.DisplayQualityName();
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal("medium", graphics.qualityName.text);

        // A slider value of 5 has no name, so the label keeps "medium".
        graphics.qualitySlider.value = 5;
        graphics.DisplayQualityName();
        Assert.Equal("medium", graphics.qualityName.text);
    }

    [Fact]
    public void LockThresholds()
    {
        PlayerPrefs.SetInt("CrashTestWallMaxSpeed", 200);
        PlayerPrefs.SetFloat("JumpSpeed", 149.9f);
        PlayerPrefs.SetFloat("HeadOnCarCrashSpeed", 150);
        var select = Open("garage", Host.LevelSelect);
        // Five steps reach the sixth level, which needs 9 stars; these values give 8. Raising
        // JumpSpeed from 149.9 to 150 unlocks it, so 150 reaches the missing star. Previous then
        // Next redraws the level so the new value is read.
        for (int i = 0; i < 5; i++) select.NextLevel();
        Assert.True(select.IconblockObj.activeSelf);
        Assert.Equal("8/9", select.starsReqiuredCountText.text);

        PlayerPrefs.SetFloat("JumpSpeed", 150);
        select.PreviousLevel();
        select.NextLevel();
        Assert.False(select.IconblockObj.activeSelf);
    }

    [Fact]
    public void WallCrashStarsCountTowardsUnlocking()
    {
        // 12 crashed walls give the second level three stars. With 70 km/h on the first level the
        // fourth level shows 4 of 5, so 70 km/h earns one star.
        PlayerPrefs.SetInt("WallsCrashed", 12);
        PlayerPrefs.SetInt("CrashTestWallMaxSpeed", 70);
        var select = Open("garage", Host.LevelSelect);
        select.NextLevel();
        Assert.Equal(3, Full(select.Stars));

        select.NextLevel();
        select.NextLevel();

        Assert.Equal("4/5", select.starsReqiuredCountText.text);
    }

    [Fact]
    public void PlayNextLoadsTheNextLevelOrOpensTheAdPanel()
    {
        // From the first level, Next loads the second. From the third, the next level is locked,
        // so no new scene loads and the ad panel opens.
        Open("WallCrashTest", Host.LevelSelect).PlayNext();
        Assert.Equal("ManyWallsCrashTest", loaded.Last());

        var select = Open("GlassWallCrashTest", Host.LevelSelect);
        select.PlayNext();
        Assert.Equal("GlassWallCrashTest", loaded.Last());
        Assert.True(select.AdBlockPanel.activeSelf);
    }

    [Fact]
    public void PlayNextWrapsToTheFirstLevel()
    {
        // From the last level, Next returns to the first, and it still does so with every level's
        // progress set high.
        Open("SideImpact2CarsCrashTest", Host.LevelSelect).PlayNext();
        Assert.Equal("WallCrashTest", loaded.Last());

        PlayerPrefs.SetInt("CrashTestWallMaxSpeed", 200);
        PlayerPrefs.SetInt("WallsCrashed", 12);
        foreach (var key in new[] { "JumpSpeed", "HeadOnCarCrashSpeed", "RampImpactSpeed", "SideImpactSpeed", "HeadOnCrashSpeed" })
            PlayerPrefs.SetFloat(key, 210);

        Open("SideImpact2CarsCrashTest", Host.LevelSelect).PlayNext();

        Assert.Equal("WallCrashTest", loaded.Last());
    }

    [Fact]
    public void HeadOnBestKeptWhenASlowerCrashFollows()
    {
        // A stored best of 140 shows two stars at the start. A slower crash at 100 is shown as the
        // current result but does not replace the best.
        PlayerPrefs.SetFloat("HeadOnCarCrashSpeed", 140);
        var round = HeadOn();
        Assert.Equal(2, Full(round.Stars));

        Crash(100);

        Assert.Equal(140, PlayerPrefs.GetFloat("HeadOnCarCrashSpeed"));
        Assert.Equal("100/150 km/h", GameEndPanel.Instance.currentResult.text);
        Assert.Equal("140/150 km/h", GameEndPanel.Instance.bestResult.text);
        Assert.Equal(2, Full(GameEndPanel.Instance.Stars));
    }

    [Fact]
    public void StarCountsCapAtThreeAndAtTheStarImages()
    {
        // A stored best of 400 still shows three stars, even with four end-panel images available.
        PlayerPrefs.SetFloat("HeadOnCarCrashSpeed", 400);
        var round = HeadOn(endStars: 4);
        Assert.Equal(3, Full(round.Stars));

        Crash(400);

        Assert.Equal(3, Full(GameEndPanel.Instance.Stars));
    }

    [Fact]
    public void WallCrashEjectsOnceWithTheGivenVelocity()
    {
        var impact = Open("WallCrashTest", () => Host.WallCrashTest(100));
        var wall = Wall();

        // The trigger is entered twice, the second time at 120 km/h. The saved best stays at 100,
        // the value passed to the builder.
        impact.gameObject.SendMessage("OnTriggerEnter");
        impact.GetComponent<RCC_CarControllerV3>().speed = 120;
        impact.gameObject.SendMessage("OnTriggerEnter");
        Assert.Equal(100, PlayerPrefs.GetInt("CrashTestWallMaxSpeed"));

        impact.GetComponent<RCC_CarControllerV3>().speed = 100;
        // Ejection at 100 gives the hips a velocity of (0, 63, 90). A later collision at 50 leaves
        // it unchanged, so the driver is ejected only once.
        impact.gameObject.SendMessage("OnCollisionEnter", new Collision(wall));
        Assert.True(Vector3.Distance(At(0, 63, 90), impact.ejectedDriver.hips.velocity) < 0.001f);

        impact.GetComponent<RCC_CarControllerV3>().speed = 50;
        impact.gameObject.SendMessage("OnCollisionEnter", new Collision(wall));
        Assert.True(Vector3.Distance(At(0, 63, 90), impact.ejectedDriver.hips.velocity) < 0.001f);
    }

    [Fact]
    public void SpaceEjectsTheDriver()
    {
        var impact = Open("WallCrashTest", () => Host.WallCrashTest(100));

        // Space alone, with no crash, ejects the driver.
        Engine.PressKey(KeyCode.Space);
        Engine.Frame();

        Assert.True(impact.ejectedDriver.gameObject.activeSelf);
        Assert.False(impact.driver.activeSelf);
    }

    [Fact]
    public void CheckpointCourseEndsAtTheLast()
    {
        var checkpoints = Enumerable.Range(0, 2).Select(i => Add<checkPointTrigger>("cp").transform).ToArray();
        var controller = Add<CPController>("CPController", c =>
        {
            c.CheckPoints = checkpoints;
            // With two checkpoints, CPCounter 1 makes the second the last. The player entering it
            // shows the UI camera and the level-select panel, and it stays current.
            c.CPCounter = 1;
            c.UICAM = Obj("UICAM", false);
            c.arrow = Obj("arrow", false);
        });
        var menu = Add<MenuManager>("MenuManager", m => m.levelSelectPanel = Obj("level select", false));
        var player = Obj("player");
        player.tag = "Player";
        Engine.Frame();

        checkpoints[1].gameObject.SendMessage("OnTriggerEnter", player.AddComponent<Collider>());

        Assert.True(controller.UICAM.activeSelf && menu.levelSelectPanel.activeSelf);
        Assert.Same(checkpoints[1], controller.currCP);
    }

    [Fact]
    public void DesertTriggerIgnoredInItsFirstFiveSecondsAndCountedOnce()
    {
        var controller = Add<DesertGameCntrl>("GameController", c => c.countText = Add<Text>("count"));
        var trigger = Add<DesertPropsTrigger>("prop trigger");
        // An entry at 4.9 s is ignored. After 5.1 s, two entries count only once.
        Engine.Run(4.9f);

        trigger.gameObject.SendMessage("OnTriggerEnter");
        Engine.Run(0.2f);
        Assert.Equal(0, controller.count);
        trigger.gameObject.SendMessage("OnTriggerEnter");
        trigger.gameObject.SendMessage("OnTriggerEnter");

        Assert.Equal(1, controller.count);
    }
}
