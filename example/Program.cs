// The start: does Unity's part for the game's scripts on the stand-ins. It builds the scenes in
// code, steps frames, presses level 1's buttons until it completes, presses Next and shows level 2
// starting, printing what the game logs on the way.
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The scenes as Unity would load them; the tests build their sessions here too.</summary>
public static class Scenes
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true, params Type[] components)
    {
        var g = new GameObject(name, components);
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    /// <summary>Scene 0: a loading screen with its bar, loading the level scene.</summary>
    public static Loading Menu()
    {
        var canvas = Obj("Canvas");
        var loading = Obj("Loading", canvas.transform).AddComponent<Loading>();
        loading.load = Obj("Bar", canvas.transform, true, typeof(Image)).GetComponent<Image>();
        loading.load.fillAmount = 0f;
        loading.blackscreen = Obj("Black", canvas.transform, true, typeof(Image)).GetComponent<Image>();
        loading.blackscreen.enabled = false;
        loading.level = "Gameplay";
        return loading;
    }

    /// <summary>The session of a level scene: a GameManager with its panels, cover and music.</summary>
    public static GameManager Session()
    {
        var canvas = Obj("Canvas").transform;
        var gm = Obj("GameManager", null, true, typeof(AudioSource)).AddComponent<GameManager>();
        gm.gamePlay_Ui = Obj("gamePlay_Ui", canvas);
        gm.pnMissionBriefing = Obj("pnMissionBriefing", canvas, false);
        gm.pnMissingTxt = Obj("pnMissingTxt", gm.pnMissionBriefing.transform, true, typeof(TyppingText));
        gm.pnLevelComplete = Obj("pnLevelComplete", canvas, false);
        gm.nextButton = Obj("nextButton", gm.pnLevelComplete.transform, true, typeof(Button));
        gm.pnGameOver = Obj("pnGameOver", canvas, false);
        gm.pnPause = Obj("pnPause", canvas, false);
        gm.bg_Black = Obj("bg_Black", canvas, false, typeof(Image));
        gm.gamPlayMusic = new AudioClip { name = "gamPlayMusic" };
        return gm;
    }

    /// <summary>Scene 1: the session and a LevelManager whose levels are a placing level and an
    /// objectives level.</summary>
    public static void Gameplay()
    {
        Session();
        var levels = Obj("LevelManager").AddComponent<LevelManager>();

        var level1 = Obj("Level_1", null, false).AddComponent<PlaceObjOnOtherPos>();
        level1.materials = new GameObject[2];
        level1.positions = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            level1.materials[i] = Obj("Material_" + i, level1.transform);
            level1.materials[i].transform.position = new Vector3(i * 2, 0, 0);
            level1.positions[i] = Obj("Spot_" + i).transform;
            level1.positions[i].position = new Vector3(i * 2, 0, 10);
        }

        var level2 = Obj("Level_2", null, false).AddComponent<TaskHandler>();
        level2.objNum = 1;
        level2.numToDo = 3;
        level2.objective = new[] { Obj("Objective_1", null, false), Obj("Objective_2", null, false), Obj("Objective_3", null, false) };
        level2.progressBar = Obj("ProgressBar", null, true, typeof(Image)).GetComponent<Image>();

        levels.Levels = new[] { level1.gameObject, level2.gameObject };
    }
}

public static class Program
{
    static void Host(string line) => Console.WriteLine("[host] " + line);

    public static void Main()
    {
        Engine.AddScene(0, "Menu", () => Scenes.Menu());
        Engine.AddScene(1, "Gameplay", Scenes.Gameplay);
        SceneManager.LoadScene(0);
        Engine.Step();

        Host("the Menu loads \"Gameplay\" behind its bar");
        var bar = UnityEngine.Object.FindObjectOfType<Loading>().load;
        while (Engine.sceneName != "Gameplay" && Time.time < 20f) Engine.Step();
        Host($"Gameplay is active after {Time.time:F1} s; the bar had reached {bar.fillAmount:F2}");
        Engine.Run(1.5f);

        var level = UnityEngine.Object.FindObjectOfType<PlaceObjOnOtherPos>();
        var gm = GameManager.instance;
        Host($"level {Preferences.Instance.Level}: {level.name} is active; the black cover is {(gm.bg_Black.activeSelf ? "shown" : "faded out")}");
        foreach (var material in level.materials)
        {
            Host("press Place");
            level.OnPlacingObj();
            Engine.Run(2f);
        }
        while (!gm.pnLevelComplete.activeSelf && Time.time < 60f) Engine.Step();
        Host($"pnLevelComplete shown: {gm.pnLevelComplete.activeSelf}; levels unlocked: {Preferences.Instance.LevelUnlock}");

        Host("press Next");
        gm.btn_Next();
        Engine.Run(0.1f);
        var tasks = UnityEngine.Object.FindObjectOfType<TaskHandler>();
        Host($"level {Preferences.Instance.Level}: {tasks.name} is active; Objective_1 shown: {tasks.objective[0].activeSelf}");
    }
}
