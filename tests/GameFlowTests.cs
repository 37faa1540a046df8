using UnityEngine;
using Xunit;

public class GameFlowTests : Scene
{
    [Fact]
    public void Session_FadesInPlaysPausesAndShowsOnlyTheFirstEndState()
    {
        var gm = Session();
        Frames(1);
        Assert.True(gm.bg_Black.activeSelf);
        Assert.True(gm.mySource.isPlaying);
        Assert.Equal("gamPlayMusic", gm.mySource.clip.name);
        Run(1.1f);
        Assert.False(gm.bg_Black.activeSelf);

        gm.btn_pause();
        Assert.True(gm.pnPause.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        gm.btn_resume();
        Assert.False(gm.pnPause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);

        gm.LevelComplete();
        gm.GameOver();
        Assert.True(gm.pnLevelComplete.activeSelf);
        Assert.False(gm.pnGameOver.activeSelf);
        Assert.Equal(2, Preferences.Instance.LevelUnlock);
    }
}
