using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// jobs 1 to 6: the main menu and the ball colour
public class MenuTests : GolfTest
{
    [Fact]
    public void SignInPromptShowsUntilAChoiceIsSaved()
    {
        // With nothing saved, the sign-in prompt shows on the first load.
        Assert.True(Scene.menu.signInPanel.activeSelf);
        Press("Menu.No");
        Assert.False(Scene.menu.signInPanel.activeSelf);
        // No hides the prompt for this scene only: after the reload it shows again, unlike after
        // Never below.
        GolfScene.Load();
        Assert.True(Scene.menu.signInPanel.activeSelf);

        Press("Menu.Never");
        GolfScene.Load();
        Assert.False(Scene.menu.signInPanel.activeSelf);
        Assert.False(Scene.menu.signedIn);

        // Records leads to sign-in, and the sign-in then holds across a reload without bringing
        // the prompt back.
        Press("Menu.Records", "Menu.SignIn");
        Assert.True(Scene.menu.signedIn);
        GolfScene.Load();
        Assert.True(Scene.menu.signedIn);
        Assert.False(Scene.menu.signInPanel.activeSelf);

        PlayGamesPlatform.Instance.authenticates = false;
        GolfScene.Load();
        Assert.False(Scene.menu.signedIn);
    }

    [Fact]
    public void PlayLeadsThroughModeAndPlayersToTheCourses()
    {
        Press("Menu.Never", "Menu.Play");
        Assert.True(Scene.menu.modePanel.activeSelf);
        // Practice skips the players panel: it sets one player and goes straight to the courses.
        Press("Menu.Practice");
        Assert.True(Scene.menu.practice);
        Assert.Equal(1, Scene.menu.players);
        Assert.True(Scene.menu.coursesPanel.activeSelf);
        Assert.False(Scene.menu.modePanel.activeSelf);

        Press("Menu.Close", "Menu.Play", "Menu.Normal");
        Assert.False(Scene.menu.practice);
        Assert.True(Scene.menu.playersPanel.activeSelf);
        Press("Menu.Players 2");
        Assert.Equal(2, Scene.menu.players);
        Assert.True(Scene.menu.coursesPanel.activeSelf);
    }

    [Fact]
    public void CoursesStartsTheRoundOnTheChosenCourse()
    {
        Press("Menu.Never", "Menu.Play", "Menu.Normal", "Menu.Players 1", "Menu.Courses 2");
        // Courses 2 is the third course, counted from 0: only its object is active, 2 is saved
        // under "scorecard", and the sprite is Scorecard3 because the sprites are named from 1.
        Assert.Equal(new[] { false, false, true, false }, Scene.menu.courses.Select(c => c.activeSelf));
        Assert.Equal(2, PlayerPrefs.GetInt("scorecard"));
        Assert.Equal("Scorecard3", Scene.single.scorecard.GetComponent<Image>().sprite.name);
        Assert.True(Scene.single.gameObject.activeInHierarchy);
        Assert.False(Scene.two.gameObject.activeInHierarchy);
        Assert.True(Scene.menu.gameCanvas.gameObject.activeSelf);
        Assert.False(Scene.menu.menuCanvas.gameObject.activeSelf);
        Assert.False(Scene.menu.menuCam.gameObject.activeSelf);
        // The first tee comes from the chosen course, and the ball stands exactly on it with hole
        // 1 shown.
        Assert.Equal(Scene.menu.courses[2].transform, Scene.single.holeStarts[0].transform.parent);
        Assert.Equal(0, FromTee(Scene.single.gameObject, Scene.single.holeStarts[0]));
        Assert.Equal("1", Scene.single.holeText.text);
    }

    [Fact]
    public void RecordsNeedSignInAndOpenPlayGamesLists()
    {
        Press("Menu.Never", "Menu.Records");
        Assert.True(Scene.menu.signInPanel.activeSelf);
        Assert.False(Scene.menu.recordsPanel.activeSelf);

        PlayGamesPlatform.Instance.authenticates = false;
        // A refused sign-in keeps the records closed and leaves "signedin" at 0.
        Press("Menu.SignIn", "Menu.Records");
        Assert.False(Scene.menu.recordsPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("signedin"));
        PlayGamesPlatform.Instance.authenticates = true;
        Press("Menu.SignIn", "Menu.Records");
        Assert.True(Scene.menu.recordsPanel.activeSelf);
        Press("Menu.Leaderboards");
        Assert.False(Scene.menu.recordsPanel.activeSelf);
        Press("Menu.Achievements");
        Assert.Contains("leaderboards:", output.ToString());
        Assert.Contains("achievements:", output.ToString());
    }

    [Fact]
    public void SettingsCloseAndQuit()
    {
        var quit = false;
        // Subscribes before pressing Quit so that the quitting event is seen.
        Application.quitting += () => quit = true;
        Press("Menu.Never", "Menu.Play", "Menu.Settings");
        Assert.True(Scene.menu.settingsPanel.activeSelf);
        Press("Menu.Close");
        // Close hides every menu panel, not only the settings panel.
        Assert.DoesNotContain(new[] { Scene.menu.modePanel, Scene.menu.playersPanel, Scene.menu.coursesPanel, Scene.menu.signInPanel, Scene.menu.recordsPanel, Scene.menu.settingsPanel }, p => p.activeSelf);
        Press("Menu.Quit");
        Assert.True(quit);
    }

    [Fact]
    public void SelectedBallColourIsKeptAcrossScenes()
    {
        Assert.Equal("White", Scene.upgrades.ball.GetComponent<Renderer>().material.name);
        // Select 2 marks the third button and gives the ball the third material, Blue.
        Press("UpgradeButtons.Select 2");
        Assert.Equal(new[] { "unselected", "unselected", "selected", "unselected" }, Scene.upgrades.button.Select(b => b.image.sprite.name));
        Assert.Equal("Blue", Scene.upgrades.ball.GetComponent<Renderer>().material.name);

        StartRound(1);
        // Going Home and answering Yes back to the menu keeps the choice on both the button and
        // the ball.
        Press("SinglePlayer.Home", "SinglePlayer.Yes");
        Assert.Equal("selected", Scene.upgrades.button[2].image.sprite.name);
        Assert.Equal("Blue", Scene.upgrades.ball.GetComponent<Renderer>().material.name);
    }
}
