/*
 * Shared test base that gives each test a fresh engine and empty PlayerPrefs, then builds scenes
 * through the helpers here and in Host. The constructor resets the static engine state, sets the
 * scene build order, and records every scene name the engine loads into the loaded list. Open
 * loads a scene, builds its objects and runs one frame. HeadOn builds a whole head-on round, and
 * Crash drives that round from start to end panel at a given speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's part for the tests: each test starts from a clean engine and clean PlayerPrefs,
/// and builds its scene with the example's scene builders (Host) or here.
/// </summary>
public abstract class Scene
{
    /// <summary>
    /// Scene names in load order, including the one that Open itself loads.
    /// </summary>
    protected readonly List<string> loaded = new List<string>();

    protected Scene()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // A fresh settings instance keeps a behaviour type set by one test from leaking into the
        // next.
        RCC_Settings.Instance = new RCC_Settings();
        Engine.BuildOrder = new[] { "Menu", "ManekenChoose", "garage", "garage 1", "WallCrashTest", "ManyWallsCrashTest",
            "GlassWallCrashTest", "HeadOnCarCrashTest", "RampCrashTest", "SideImpactCrashTest", "HeadOnCrashTest", "SideImpact2CarsCrashTest" };
        // Each scene load appends its name to loaded, which tests read through loaded.Last() or
        // loaded.Skip(1).
        Engine.SceneLoaded = loaded.Add;
    }

    /// <summary>
    /// Loads the scene, builds its objects and runs its first frame.
    /// </summary>
    protected static T Open<T>(string scene, Func<T> build)
    {
        // The scene is loaded before the objects are built, and one frame runs after building,
        // before the main object is returned.
        SceneManager.LoadScene(scene);
        var main = build();
        Engine.Frame();
        return main;
    }

    protected static GameObject Wall()
    {
        var wall = Obj("wall");
        // Only objects with this tag eject the driver in the wall crash; untagged objects do not.
        wall.tag = "wall";
        return wall;
    }

    /// <summary>
    /// Builds the head-on round. The bot starts 100 units ahead and disabled, and endStars sets
    /// only the end panel's image count.
    /// </summary>
    protected static HeadOnCarCrashTestGameController HeadOn(int endStars = 3) => Open("HeadOnCarCrashTest", () =>
    {
        Add<SceneLoader>("SceneLoader");
        var car = Add<RCC_CarControllerV3>("car");
        var bot = Add<RCC_AICarController>("bot", b => b.enabled = false);
        bot.transform.position = At(0, 0, 100);
        Add<CarContainer>("CarContainer", c => c.currCar = car.gameObject);
        Add<BotCarContainer>("BotCarContainer", c => c.currCar = bot.transform);
        Add<RCC_Camera>("RCC camera");
        Add<GameEndPanel>("GameEndPanel", p =>
        {
            p.Stars = Images(endStars);
            p.fullStar = full;
            p.emptyStar = empty;
            p.currentResult = Add<Text>("current");
            p.bestResult = Add<Text>("best");
        });
        // The end camera starts inactive and is shown only when the crash slows time.
        var endCam = Obj("end camera", false);
        endCam.AddComponent<CameraSlide>();
        endCam.AddComponent<CameraFollow>();
        return Add<HeadOnCarCrashTestGameController>("GameController", c =>
        {
            c.CE = Add<RCC_CustomizerExample>("customizer");
            c.dashboard = Obj("dashboard", false);
            c.control = Obj("control");
            c.pauseBtn = Obj("pause", false);
            c.distanceSlider = Obj("distance", false);
            c.rateUsPanel = Obj("rate us", false);
            c.RCCCAVNAS = Obj("RCC canvas");
            c.roundEndPanel = Add<Animator>("round end panel", active: false).gameObject;
            c.CrashSpeedString = Add<Text>("speed", t => t.text = "speed: ");
            c.CarDeformString = Add<Text>("deform", t => t.text = "deformation: ");
            c.ChanceToSurviveString = Add<Text>("survive", t => t.text = "survival: ");
            c.bestResult = Add<Text>("best");
            c.emptyStar = empty;
            c.fullStar = full;
            c.Stars = Images(3);
            c.EndStars = Images(3);
            c.endCam = endCam;
        });
    });

    /// <summary>
    /// Both read through the container singletons, so they are valid only after HeadOn has built
    /// the round.
    /// </summary>
    protected static RCC_CarControllerV3 Car => CarContainer.Instance.currCar.GetComponent<RCC_CarControllerV3>();
    protected static RCC_AICarController Bot => BotCarContainer.Instance.currCar.GetComponent<RCC_AICarController>();

    /// <summary>
    /// The head-on round at the given crash speed: the start, the bot within 35, 10 s of real time.
    /// </summary>
    protected static void Crash(float speed)
    {
        // 3.5 s covers the roughly 3 s start delay. Placing the bot at z 30, inside 35, triggers
        // the crash on the next frame, and 10.1 s then carries past the opening of the end panel.
        HeadOnCarCrashTestGameController.Instance.GameStart();
        Engine.Run(3.5f);
        Car.speed = speed;
        BotCarContainer.Instance.currCar.position = At(0, 0, 30);
        Engine.Frame();
        Engine.Run(10.1f);
    }
}
