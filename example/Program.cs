// The start of the game on the stand-in engine. The engine and its scenes are not here, so this
// program does the engine's part, and no more, for one short session of a new player: it creates
// each scene that the session visits from the game's own components, with the fields that the
// scene would set (blank sprites for art), steps frames, and sends the physics messages and the
// button presses. Every result that it prints comes from the game's scripts.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host;
using Object = UnityEngine.Object;

/// <summary>
/// The objects of the scenes, as the scenes would set them. The tests build their scenes here too.
/// </summary>
public static class Host
{
    public static readonly Sprite full = new Sprite(), empty = new Sprite();

    /// <summary>
    /// A new object with a component whose fields are set before it wakes, as a scene sets them.
    /// </summary>
    public static T Add<T>(string name, Action<T> fields = null, bool active = true) where T : Component, new()
    {
        var go = new GameObject(name);
        go.SetActive(false);
        var component = go.AddComponent<T>();
        fields?.Invoke(component);
        go.SetActive(active);
        return component;
    }

    public static GameObject Obj(string name, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        return go;
    }

    public static Vector3 At(float x, float y, float z) => new Vector3(x, y, z);

    public static Image[] Images(int count) => Enumerable.Range(0, count).Select(i => Add<Image>("star")).ToArray();

    public static int Full(Image[] stars) => stars.Count(s => s.sprite == full);

    public static Menu Menu()
    {
        Add<SceneLoader>("SceneLoader");
        Add<AudioManager>("AudioManager");
        Add<GraphicSlider>("graphics", g =>
        {
            g.qualitySlider = Add<Slider>("quality", s => s.maxValue = 2);
            g.qualityName = Add<Text>("quality name");
        });
        Add<MusicVolumeSlider>("music", m => m.volumeSlider = Add<Slider>("volume", s => s.maxValue = 100));
        Add<menuRateUsCheck>("rate us");
        Add<rateUsMenuCheck>("rate us menu");
        return Add<Menu>("Menu");
    }

    /// <summary>
    /// Three dummies, 10 apart along x, and the camera that slides to each.
    /// </summary>
    public static ManekenChoose ManekenChoose()
    {
        Add<SceneLoader>("SceneLoader");
        return Add<ManekenChoose>("ManekenChoose", c =>
        {
            c.Manekens = Enumerable.Range(0, 3).Select(i => Obj("dummy " + i).transform).ToArray();
            for (int i = 0; i < 3; i++) c.Manekens[i].position = At(i * 10, 0, 0);
            c.CS = Add<CameraSlide>("camera", s => s.offset = At(0, 1, -3));
            c.Canvas = Obj("canvas");
        });
    }

    /// <summary>
    /// The player with its spawn points (at z 4 and 8) and dummies, and the level select.
    /// </summary>
    public static levelSelect Garage()
    {
        Add<ManekenLoader>("player", l =>
        {
            l.Manekens = Enumerable.Range(0, 3).Select(i => Obj("dummy " + i, false)).ToArray();
            l.SP1 = Obj("spawn point 1").transform;
            l.SP2 = Obj("spawn point 2").transform;
            l.SP1.position = At(0, 0, 4);
            l.SP2.position = At(0, 0, 8);
        });
        return LevelSelect();
    }

    /// <summary>
    /// The level select with its eight levels, the ad panel (closed) and a scene loader.
    /// </summary>
    public static levelSelect LevelSelect()
    {
        Add<SceneLoader>("SceneLoader");
        var panel = Add<BlockAdPanel>("AdBlockPanel", p =>
        {
            p.noInternetPanel = Obj("no internet", false);
            p.blockAdPanelContent = Obj("content");
        }, active: false);
        return Add<levelSelect>("levelSelect", s =>
        {
            s.slider = Add<Slider>("slider");
            s.Name = Add<Text>("name");
            s.Description = Add<Text>("description");
            s.Progress = Add<Text>("progress");
            s.level_image = Add<Image>("image");
            s.previous = Add<Button>("previous");
            s.next = Add<Button>("next");
            s.fullStar = full;
            s.emptyStar = empty;
            s.LevelImages = Enumerable.Range(0, 8).Select(i => new Sprite()).ToArray();
            s.Stars = Images(3);
            s.IconblockObj = Obj("lock", false);
            s.AdBlockPanel = panel.gameObject;
            s.starsReqiuredCountText = Add<Text>("stars required");
        });
    }

    /// <summary>
    /// The wall crash level: the controller, the car at the given speed with its dummy, driver and
    /// ragdoll, the car camera and the follow camera (hidden).
    /// </summary>
    public static impactBehaviour WallCrashTest(float speed)
    {
        Add<SceneLoader>("SceneLoader");
        Add<CrashTestGameController>("GameController", c =>
        {
            c.gameObject.tag = "GameController";
            c.controls = Obj("controls");
            c.dashboard = Obj("dashboard");
            c.rangeSlider = Obj("range slider");
            c.pauseBtn = Obj("pause");
        });
        Add<RCC_Camera>("RCC camera");
        var car = Add<RCC_CarControllerV3>("car", c => c.speed = speed);
        car.gameObject.AddComponent<CarManeken>().Maneken = Obj("dummy");
        var ragdoll = Add<Character>("ragdoll", c => c.hips = Add<Rigidbody>("hips"), active: false);
        ragdoll.transform.parent = car.transform;
        var impact = car.gameObject.AddComponent<impactBehaviour>();
        impact.driver = Obj("driver");
        impact.ejectedDriver = ragdoll;
        impact.CamFol = Add<CameraFollow>("follow camera", active: false);
        impact.CamFol.gameObject.AddComponent<CameraSlide>();
        return impact;
    }
}

public static class Program
{
    static Menu menu;
    static ManekenChoose choose;
    static levelSelect select;
    static impactBehaviour impact;
    static Collider trigger;
    static GameObject wall;

    public static void Main(string[] args)
    {
        float speed = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 150;
        Application.companyName = "Example Studio";
        Application.productName = "Crash Test";
        Engine.BuildOrder = new[] { "Menu", "ManekenChoose", "garage", "WallCrashTest" };
        Engine.SceneLoaded = name =>
        {
            if (name == "Menu") menu = Host.Menu();
            if (name == "ManekenChoose") choose = Host.ManekenChoose();
            if (name == "garage") select = Host.Garage();
            if (name == "WallCrashTest")
            {
                impact = Host.WallCrashTest(speed);
                trigger = Obj("trigger").AddComponent<Collider>();
                trigger.transform.position = At(0, 0, 10);
                wall = Obj("wall");
                wall.tag = "wall";
                wall.transform.position = At(0, 0, 30);
            }
        };

        Step("The game starts", () => SceneManager.LoadScene("Menu"));
        Screen("graphics: " + Object.FindObjectOfType<GraphicSlider>().qualityName.text
            + ", music volume: " + Object.FindObjectOfType<MusicVolumeSlider>().volumeSlider.value
            + ", rate us shown: " + (Object.FindObjectOfType<menuRateUsCheck>() != null));

        Step("The player presses Drive", () => menu.DriveButton());
        Step("The player presses Next", () => choose.NextManeken());
        Screen("camera at " + choose.CS.transform.position);
        Step("The player presses Choose", () => choose.ChooseManeken());
        var player = Object.FindObjectOfType<ManekenLoader>();
        Screen("player at " + player.transform.position + ", dummy shown: "
            + Array.FindIndex(player.Manekens, m => m.activeSelf));
        ShowLevel();

        Step("The player presses Play", () => select.LoadLevel());
        Step("The car drives at " + speed + " km/h through the trigger into the wall", Drive);
        Screen("driver ejected: " + impact.ejectedDriver.gameObject.activeSelf + ", ragdoll velocity "
            + impact.ejectedDriver.hips.velocity + ", time scale " + Time.timeScale
            + ", camera following: " + impact.CamFol.target.name);

        Step("The player presses the menu button", () => SceneLoader.Instance.LoadLevelByName("garage"));
        ShowLevel();
    }

    /// <summary>
    /// The car moves as physics would move it, through the trigger into the wall, and the physics
    /// messages are sent when it reaches each.
    /// </summary>
    static void Drive()
    {
        var car = impact.transform;
        bool triggered = false;
        while (car.position.z < wall.transform.position.z)
        {
            Engine.Frame();
            car.position += At(0, 0, impact.GetComponent<RCC_CarControllerV3>().speed / 3.6f * Time.deltaTime);
            if (!triggered && car.position.z >= trigger.transform.position.z)
            {
                triggered = true;
                impact.gameObject.SendMessage("OnTriggerEnter", trigger);
            }
        }
        impact.gameObject.SendMessage("OnCollisionEnter", new Collision(wall));
    }

    static void Step(string what, Action action)
    {
        Console.WriteLine("\n== " + what);
        action();
        Engine.Run(1);
    }

    static void Screen(string shown) => Console.WriteLine("[screen] " + shown);

    static void ShowLevel()
    {
        Screen("level select: " + select.Name.text + " (" + select.Description.text + "), " + select.Progress.text
            + ", stars: " + Full(select.Stars) + "/" + select.Stars.Length
            + (select.IconblockObj.activeSelf ? ", locked: " + select.starsReqiuredCountText.text : ""));
    }
}
