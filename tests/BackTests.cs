/*
 * Presses Escape and BackBtn in scene 1 and the extras scene (level 2) to check that back closes
 * the topmost popup or dialog first and requests quit only from Main.
 */
using UnityEngine;
using Xunit;

public class BackTests : Scenario
{
    [Fact]
    public void Job26_BackRunsTheTopActionFirstThenQuitsOnMain()
    {
        Load(1);
        UIFollowUs popup = Get<UIFollowUs>("FollowUs");
        // With the file popup and the follow-us popup both open, the first Escape must close only
        // follow-us, the one on top.
        Run("click RightAddTrackBtn", "click FollowUs", "key Escape");
        Assert.False(popup.showing);
        Assert.NotNull(Find("PopupOpenFile(Clone)"));
        Run("wait 1", "key Escape", "wait 0.5");
        Assert.Null(Find("PopupOpenFile(Clone)"));
        Assert.False(Engine.QuitRequested);
        Run("wait 1", "key Escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Job26_BackClosesExtrasDialogThenReturnsToMain()
    {
        Load(1);
        Run("click ExtrasBtn");
        Assert.Equal(2, Application.loadedLevel);
        Run("wait 0.5", "key Escape", "wait 0.5");
        Assert.Null(Find("FileDialog"));
        Assert.Equal(2, Application.loadedLevel);
        Run("click BackBtn");
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Find("CrossFade"));
        Assert.False(Engine.QuitRequested);
        Run("wait 1", "click BackBtn");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Job26_BackKeyStillDownAsMainLoadsRunsNoSecondAction()
    {
        Load(1);
        // The first Escape returns to Main. The second comes with no wait in between and must
        // neither act again nor request quit.
        Run("click ExtrasBtn", "wait 0.5", "click FileDialog/Cancel", "wait 0.5", "key Escape", "key Escape");
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(Engine.QuitRequested);
    }
}
