/*
 * Tests for session and level flow: GameManager fades in, pauses, changes scene and shows its end
 * panels; Loading fills a bar while a scene loads; LevelManager picks the level object to
 * activate; TaskHandler and ProgressTracker fill bars until completion; dialogue and reward icons
 * play on timers. Preferences.Instance holds Level and LevelUnlock, read and written across these
 * components, while Engine records the current scene name and any exceptions. Session builds a
 * game manager, and Completed tells whether it reached level complete.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameFlowTests : Scene
{
    [Fact]
    public void Session_FadesInPlaysPausesAndShowsOnlyTheFirstEndState()
    {
        var gm = Session();
        Frames(1);
        // The black fade is up on the first frame and gone by 1.1 s, with the gameplay music
        // already playing.
        Assert.True(gm.bg_Black.activeSelf);
        Assert.True(gm.mySource.isPlaying);
        Assert.Equal("gamPlayMusic", gm.mySource.clip.name);
        Run(1.1f);
        Assert.False(gm.bg_Black.activeSelf);

        gm.btn_pause();
        Assert.True(gm.pnPause.activeSelf);
        // Pausing stops time and audio; resuming restores a time scale of 1 and unpauses audio.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        gm.btn_resume();
        Assert.False(gm.pnPause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);

        gm.LevelComplete();
        gm.GameOver();
        Assert.True(gm.pnLevelComplete.activeSelf);
        // Once level complete is showing, a later GameOver must not show its panel.
        Assert.False(gm.pnGameOver.activeSelf);
        // Starting from the default preferences, completion raises LevelUnlock to 2.
        Assert.Equal(2, Preferences.Instance.LevelUnlock);
        Assert.Empty(Engine.exceptions);
    }

    static void AddScenes()
    {
        Engine.AddScene(0, "Menu", () => Scenes.Menu());
        // Scene builders are registered at build index 0 for Menu and 1 for Gameplay.
        Engine.AddScene(1, "Gameplay", Scenes.Gameplay);
    }

    [Fact]
    public void SceneMoves_NextMainMenuAndReplayLoadWithTimeRunning()
    {
        AddScenes();
        var gm = Session();
        Frames(1);
        gm.btn_pause();
        // Next is pressed while paused: it must move Level to 2, load Gameplay and restore a time
        // scale of 1.
        gm.btn_Next();
        Frames(2);
        Assert.Equal("Gameplay", Engine.sceneName);
        Assert.Equal(2, Preferences.Instance.Level);
        Assert.True(Object.FindObjectOfType<TaskHandler>());
        Assert.Equal(1f, Time.timeScale);

        // GameManager.instance now refers to the manager in the newly loaded scene.
        GameManager.instance.btn_pause();
        GameManager.instance.btn_MainMenu();
        Frames(1);
        Assert.Equal("Menu", Engine.sceneName);
        Assert.Equal(1f, Time.timeScale);

        Frames(1);
        // Forcing time to 0 checks that OnReplay itself restores a time scale of 1.
        Time.timeScale = 0f;
        gm = GameManager.instance;
        gm.OnReplay();
        Frames(2);
        Assert.Equal("Gameplay", Engine.sceneName);
        // Replay builds a new scene, so the instance must be a different manager.
        Assert.NotEqual(gm, GameManager.instance);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void EndStates_UnlockOnlyFromTheHighestNextHiddenFromTenFirstOnly()
    {
        var gms = new[] { Session(), Session(), Session() };
        Frames(1);
        Preferences.Instance.LevelUnlock = 5;
        Preferences.Instance.Level = 3;
        gms[0].LevelComplete();
        // With Level 3 below LevelUnlock 5, completion leaves LevelUnlock at 5; only the highest
        // level raises it.
        Assert.Equal(5, Preferences.Instance.LevelUnlock);
        Assert.True(gms[0].nextButton.activeSelf);

        Preferences.Instance.LevelUnlock = Preferences.Instance.Level = 10;
        gms[1].LevelComplete();
        Assert.Equal(11, Preferences.Instance.LevelUnlock);
        // At level 10 the unlock rises to 11 but the Next button stays hidden.
        Assert.False(gms[1].nextButton.activeSelf);

        gms[2].GameOver();
        gms[2].LevelComplete();
        Assert.True(gms[2].pnGameOver.activeSelf);
        Assert.False(Completed(gms[2]));
        // After GameOver, LevelComplete neither completes the session nor raises LevelUnlock.
        Assert.Equal(11, Preferences.Instance.LevelUnlock);
    }

    [Fact]
    public void MissionBriefing_TypesTheTextShowsItAgainAndGoesBack()
    {
        var gm = Session();
        Frames(1);
        gm.SetmissionStat("Plant");
        var text = gm.pnMissingTxt.GetComponent<Text>();
        Assert.False(gm.gamePlay_Ui.activeSelf);
        Assert.True(gm.pnMissionBriefing.activeSelf);
        // The text types one letter at a time: "P" at once and "Pl" after 0.1 s.
        Assert.Equal("P", text.text);
        Run(0.1f);
        Assert.Equal("Pl", text.text);
        gm.SetmissionStat("Plant");
        Run(0.5f);
        // Calling again during typing still ends with all five letters of "Plant" after 0.5 s.
        Assert.Equal("Plant", text.text);
        gm.OnGamePlayUi();
        Assert.True(gm.gamePlay_Ui.activeSelf);
        Assert.False(gm.pnMissionBriefing.activeSelf);
        gm.GetmissionStat();
        // GetmissionStat shows the whole text at once, and it stays whole afterwards.
        Assert.Equal("Plant", text.text);
        Assert.False(gm.gamePlay_Ui.activeSelf);
        Assert.True(gm.pnMissionBriefing.activeSelf);
        Run(0.5f);
        Assert.Equal("Plant", text.text);
    }

    [Fact]
    public void LevelStart_ActivatesTheSavedLevelOrPlaysTheTestLevel()
    {
        Preferences.Instance.Level = 2;
        var saved = Add<LevelManager>("Saved");
        saved.Levels = new[] { Obj("L1", null, false), Obj("L2", null, false) };
        var test = Add<LevelManager>("Test");
        test.Levels = new[] { Obj("T1", null, false), Obj("T2", null, false) };
        test.testLevel = true;
        Frames(1);
        Assert.False(saved.Levels[0].activeSelf);
        Assert.True(saved.Levels[1].activeSelf);
        Assert.True(test.Levels[0].activeSelf);
        // The saved manager activates Levels[Level - 1], here L2; the test manager activates its
        // first level and leaves Level at 1.
        Assert.Equal(1, Preferences.Instance.Level);
    }

    [Fact]
    public void Loading_BarFillsAndTheSceneActivates()
    {
        AddScenes();
        SceneManager.LoadScene(0);
        Frames(1);
        var bar = Object.FindObjectOfType<Loading>().load;
        Run(3f);
        Assert.Equal("Menu", Engine.sceneName);
        // At 3 s the scene is still Menu and the bar sits between 0.1 and 0.9; by 8 s Gameplay is
        // loaded and the bar is full.
        Assert.InRange(bar.fillAmount, 0.1f, 0.9f);
        Run(5f);
        Assert.Equal("Gameplay", Engine.sceneName);
        Assert.Equal(1f, bar.fillAmount);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void Loading_WaitsAtNineTenthsForTheBarAndTheWaitNoBarAtOnceOnClickLoads()
    {
        AddScenes();
        // A Loading with a level name but no bar must load Gameplay within ten frames.
        Add<Loading>("NoBar").level = "Gameplay";
        Frames(10);
        Assert.Equal("Gameplay", Engine.sceneName);

        var loading = Scenes.Menu();
        loading.wait_after_loading = 3f;
        Run(6.4f);
        Assert.False(loading.blackscreen.enabled);
        Run(0.2f);
        Assert.Equal(1f, loading.load.fillAmount);
        // With wait_after_loading at 3, the bar fills and the black screen comes on between 6.4
        // and 6.6 s.
        Assert.True(loading.blackscreen.enabled);
        Run(2.8f);
        Assert.True(loading);
        Run(0.2f);
        // The Loading object is destroyed 3 s after the black screen, between 9.4 and 9.6 s.
        Assert.False(loading);

        var idle = Obj("Idle", null, false).AddComponent<Loading>();
        idle.load = Obj("Bar", null, true, typeof(Image)).GetComponent<Image>();
        Time.timeScale = 0f;
        idle.OnClick("Menu");
        // OnClick resets the bar to 0 and restores a time scale of 1 before Menu loads.
        Assert.Equal(0f, idle.load.fillAmount);
        Assert.Equal(1f, Time.timeScale);
        Frames(10);
        Assert.Equal("Menu", Engine.sceneName);
        // A click while the Menu's own load is held at 0.9 still loads its scene.
        Run(0.5f);
        Object.FindObjectOfType<Loading>().OnClick("Gameplay");
        Run(1f);
        Assert.Equal("Gameplay", Engine.sceneName);
        Assert.Empty(Engine.exceptions);
    }

    TaskHandler Tasks()
    {
        var tasks = Add<TaskHandler>("Tasks");
        // numToDo 3 sets the target the progress bar fills toward.
        tasks.objNum = 1;
        tasks.numToDo = 3;
        tasks.objective = new[] { Obj("O1", null, false), Obj("O2", null, false), Obj("O3", null, false) };
        tasks.progressBar = Obj("Bar", null, true, typeof(Image)).GetComponent<Image>();
        return tasks;
    }

    [Fact]
    public void Objectives_FirstShowsAndTheBarFillsToCompletion()
    {
        var gm = Session();
        var tasks = Tasks();
        Frames(1);
        Assert.True(tasks.objective[0].activeSelf);
        tasks.OnProgressBar(1);
        Assert.Equal(1f / 3, tasks.progressBar.fillAmount);
        tasks.OnProgressBar(2);
        // Progress adds up: 1 gives a third, and 2 more reach the full 3, which completes the
        // session.
        Assert.Equal(1f, tasks.progressBar.fillAmount);
        Assert.True(Completed(gm));
    }

    [Fact]
    public void Objectives_TaskManagerSwitchesInTurnAndIgnoresOtherNumbers()
    {
        var tasks = Tasks();
        Frames(1);
        var o = tasks.objective;
        tasks.TaskManager(2);
        Assert.False(o[0].activeSelf);
        Assert.True(o[1].activeSelf);
        tasks.TaskManager(3);
        Assert.False(o[1].activeSelf);
        Assert.True(o[2].activeSelf);
        tasks.TaskManager(4);
        // TaskManager(n) swaps objective n - 1 for objective n, so 4, with no fourth objective,
        // changes nothing.
        Assert.True(o[2].activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void Progress_OvershootingTheTargetCompletes()
    {
        var gm = Session();
        var tracker = Add<ProgressTracker>("Tracker");
        tracker.numToDo = 3;
        tracker.progressBar = Obj("Bar", null, true, typeof(Image)).GetComponent<Image>();
        Frames(1);
        tracker.OnProgressBar(2);
        Assert.False(Completed(gm));
        tracker.OnProgressBar(2);
        Assert.Equal(4f / 3, tracker.progressBar.fillAmount);
        // Progress of 2 plus 2 gives 4 of 3; a bar past full still completes.
        Assert.True(Completed(gm));
    }

    [Fact]
    public void Dialogue_AlternatesThreeSecondsApartThenShowsTask2()
    {
        var tasks = Tasks();
        var d = Add<DialogsForConstruction>("Dialogs");
        GameObject Panel(string name) { var p = Obj(name, null, false); Obj("Text", p.transform, true, typeof(Text)); return p; }
        string Line(GameObject p) => p.activeSelf ? p.GetComponentInChildren<Text>().text : null;
        var a = d.contractorL1_Dialog = Panel("Contractor");
        var b = d.builderL1_Dialog = Panel("Builder");
        Frames(1);
        Run(2.9f);
        Assert.False(a.activeSelf);
        Run(0.1f);
        // The first line appears at 3 s, and each later line follows 3 s after the last,
        // alternating between the contractor and the builder.
        Assert.StartsWith("Daughter!", Line(a));
        Run(3f);
        Assert.False(a.activeSelf);
        Assert.StartsWith("Yes!", Line(b));
        Run(3f);
        Assert.False(b.activeSelf);
        Assert.StartsWith("We should", Line(a));
        Run(3f);
        Assert.False(a.activeSelf);
        Assert.StartsWith("Ok Mum", Line(b));
        Run(3f);
        Assert.False(a.activeSelf || b.activeSelf);
        Assert.False(tasks.objective[1].activeSelf);
        Run(1f);
        // One second after the fourth line hides, objective 2 replaces objective 1.
        Assert.True(tasks.objective[1].activeSelf);
        Assert.False(tasks.objective[0].activeSelf);
    }

    [Fact]
    public void RewardIcons_FlyToTheCounterShakeAndReturnHidden()
    {
        var canvas = Obj("Canvas").transform;
        var sc = Add<StarsAndCoins>("Rewards");
        var icon = sc.object_2 = Obj("Coin", canvas, true, typeof(RectTransform), typeof(Image));
        icon.transform.localPosition = new Vector3(10, 20, 0);
        sc.destination1 = Obj("StarCounter", canvas);
        sc.destination2 = Obj("CoinCounter", canvas);
        sc.destination2.transform.position = new Vector3(300, 500, 0);
        var image = icon.GetComponent<Image>();
        Frames(1);
        Assert.False(image.enabled);
        sc.GoToDestination_2();
        Assert.True(image.enabled);
        Run(0.3f);
        // At 0.3 s the icon is partway between its start and the counter at y = 500.
        Assert.InRange(icon.transform.position.y, 21f, 499f);
        Run(0.32f);
        Assert.Equal(new Vector3(300, 500, 0), icon.transform.position);
        // By 0.62 s it has reached the coin counter and its image is hidden.
        Assert.False(image.enabled);
        Run(0.1f);
        Assert.NotEqual(Vector3.one, icon.transform.localScale);
        Run(0.3f);
        Assert.Equal(new Vector3(10, 20, 0), icon.transform.localPosition);
        // The counter shakes its scale, and by 1.02 s the icon is back at its start with scale 1,
        // still hidden.
        Assert.Equal(Vector3.one, icon.transform.localScale);
        Assert.False(image.enabled);
        Assert.Empty(Engine.exceptions);
    }
}
