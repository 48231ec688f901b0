using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// jobs 7 to 15: a one-player round
public class SinglePlayerTests : GolfTest
{
    /// <summary>
    /// Both read through Scene, so they follow the latest load.
    /// </summary>
    static SinglePlayer Game => Scene.single;
    /// <summary>
    /// Player 1's scorecard cells as text; a hole not yet played is "".
    /// </summary>
    static string[] Row => Scene.rows[0].Select(t => t.text).ToArray();

    [Fact]
    public void AimTurnsFasterAndAHitCountsTheStroke()
    {
        StartRound(1);
        // Checks the yaw after the first half second and again after a second half second: the
        // second half turns further than the first, so the turn speeds up, and the camera keeps
        // the ball's yaw.
        Press("SinglePlayer.setRotateInt 1", "wait 0.5");
        var first = Game.transform.eulerAngles.y;
        Press("wait 0.5", "SinglePlayer.setRotateInt 0");
        Assert.True(Game.transform.eulerAngles.y - first > first);
        Assert.Equal(Game.transform.eulerAngles.y, Game.camPos.transform.eulerAngles.y);

        // Six seconds of holding fills the bar only to between 0.6 and 0.95.
        Press("SinglePlayer.powerFunction", "wait 6");
        Assert.InRange(Game.powerBar.fillAmount, 0.6f, 0.95f);
        Press("SinglePlayer.powerFunction", "wait 0.5");
        Assert.Equal(0, Game.powerBar.fillAmount);
        // Turned toward +x, the struck ball ends with an x beyond the tee's; the stroke counts in
        // the hole, the total and the first card cell.
        Assert.True(Game.transform.position.x > Scene.single.holeStarts[0].transform.position.x);
        Assert.Equal("1", Game.scoreText.text);
        Assert.Equal("1", Game.totalScoreText.text);
        Assert.Equal("1", Row[0]);
    }

    [Fact]
    public void TheBallRollsStopsAndTheControlsComeBack()
    {
        StartRound(1);
        // The controls hide while the ball rolls; 8 s later it is at rest 8 to 15 from the tee,
        // short of the cup at 20, and the controls and aim marker are back.
        Press("SinglePlayer.powerFunction", "wait 1", "SinglePlayer.powerFunction", "wait 1");
        Assert.False(Game.mainPanel.activeSelf);
        Press("wait 8");
        Assert.Equal(Vector3.zero, Game.GetComponent<Rigidbody>().velocity);
        Assert.InRange(FromTee(Game.gameObject, Game.holeStarts[0]), 8, 15);
        Assert.True(Game.mainPanel.activeSelf);
        Assert.True(Game.aimBalls[0].activeSelf);
    }

    [Fact]
    public void AStrokeWithNoPowerStillEnds()
    {
        StartRound(1);
        // Pressing twice with no wait gives no power, yet the stroke still counts and the controls
        // come back.
        Press("SinglePlayer.powerFunction", "SinglePlayer.powerFunction", "wait 3");
        Assert.Equal("1", Game.scoreText.text);
        Assert.True(Game.mainPanel.activeSelf);
    }

    [Fact]
    public void EightStrokesEndTheHole()
    {
        StartRound(1);
        // Eight powerless strokes fill in 8 for hole 1; three seconds later hole 2 begins with the
        // ball on its tee.
        for (int i = 0; i < 8; i++)
        {
            Press("SinglePlayer.powerFunction", "SinglePlayer.powerFunction", "wait 1.5");
        }
        Assert.Equal("8", Row[0]);
        Press("wait 3");
        Assert.Equal(1, Game.currentHole);
        Assert.Equal(0, FromTee(Game.gameObject, Game.holeStarts[1]));
    }

    [Fact]
    public void AHoleInOneCountsAnAceAndTheNextHoleStarts()
    {
        Press("Menu.SignIn", "Menu.Play", "Menu.Normal", "Menu.Players 1", "Menu.Courses 0");
        HoleInOne("SinglePlayer", 1.5f);
        Assert.Contains("sound: in the hole", output.ToString());
        Assert.True(Game.aceText.activeSelf);
        Assert.True(Game.scorecard.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("aces"));
        // The hole-in-one achievement is reported at full progress, 100, while the ten-aces one
        // goes up by one step.
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements["ACHIEVEMENT_HOLE_IN_ONE_ID"]);
        Assert.Equal(1, PlayGamesPlatform.Instance.achievements["ACHIEVEMENT_10_ACES_ID"]);
        // For the next 1.5 s the ace text and scorecard show and the controls stay hidden; after
        // 2.5 s more, hole 2 starts with both hidden.
        Press("wait 1.5");
        Assert.False(Game.mainPanel.activeSelf);

        Press("wait 2.5");
        Assert.Equal("2", Game.holeText.text);
        Assert.Equal(0, FromTee(Game.gameObject, Game.holeStarts[1]));
        Assert.False(Game.aceText.activeSelf);
        Assert.False(Game.scorecard.activeSelf);
    }

    [Theory]
    [MemberData(nameof(OutOfBoundsCases))]
    public void OutOfBoundsCostsAStrokeAndPutsTheBallBack(int direction, float turn, string cause)
    {
        StartRound(1);
        OutOfBounds("SinglePlayer", direction, turn, cause, Game.obText, Game.mainPanel);
        // Each out-of-bounds case costs a penalty stroke on top of the stroke itself, and the ball
        // goes back to the first tee.
        Assert.Equal("2", Game.scoreText.text);
        Assert.Equal("2", Row[0]);
        Assert.Equal(0, FromTee(Game.gameObject, Game.holeStarts[0]));
    }

    [Fact]
    public void CamerasCycleAndTheThirdShowsTheHolesPath()
    {
        StartRound(1);
        // changeCamera cycles from camera 1 to 2 to 3 and back; camera 3 shows hole 1's path and
        // the arrows in place of the main controls.
        Press("SinglePlayer.changeCamera");
        Assert.True(Game.cam2.gameObject.activeSelf);
        Assert.False(Game.cam1.gameObject.activeSelf);
        Press("SinglePlayer.changeCamera");
        Assert.True(Game.cam3.gameObject.activeSelf);
        Assert.True(Game.cameraPaths[0].activeSelf);
        Assert.True(Game.arrowPanel.activeSelf);
        Assert.False(Game.mainPanel.activeSelf);
        Press("SinglePlayer.changeCamera");
        Assert.True(Game.cam1.gameObject.activeSelf);
        Assert.False(Game.cameraPaths[0].activeSelf);
        Assert.True(Game.mainPanel.activeSelf);
    }

    [Fact]
    public void ARoundEndsWithScoresSentAndPlayAgainStartsOver()
    {
        Press("Menu.SignIn", "Menu.Play", "Menu.Normal", "Menu.Players 1", "Menu.Courses 0");
        // Eighteen aces: the course 1 board gets 18, aces 18, rounds 1, and "ad shown" is printed
        // twice over the round.
        for (int hole = 0; hole < 18; hole++)
        {
            HoleInOne("SinglePlayer");
        }
        Assert.True(Game.roundCompletePanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("rounds"));
        Assert.Equal(2, output.ToString().Split("ad shown").Length - 1);
        var scores = PlayGamesPlatform.Instance.scores;
        Assert.Equal(18, scores["LEADERBOARD_HIGH_SCORES_COURSE_1_ID"]);
        Assert.Equal(18, scores["LEADERBOARD_ACES_ID"]);
        Assert.Equal(1, scores["LEADERBOARD_COMPLETE_ROUNDS_ID"]);
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements["ACHIEVEMENT_FIRST_ROUND_ID"]);

        // PlayAgain clears the card and puts the ball back on hole 1's tee.
        Press("SinglePlayer.PlayAgain");
        Assert.False(Game.roundCompletePanel.activeSelf);
        Assert.Equal("1", Game.holeText.text);
        Assert.Equal(0, FromTee(Game.gameObject, Game.holeStarts[0]));
        Assert.All(Row, Assert.Empty);
    }

    [Fact]
    public void PracticeMovesBetweenHolesAndWrapsRound()
    {
        StartRound(1, practice: true);
        Assert.True(Game.practicePanel.activeSelf);
        // next moves to hole 2, and RestartHole resets the strokes to 0 and puts the ball back on
        // hole 2's tee.
        Press("SinglePlayer.next");
        Assert.Equal("2", Game.holeText.text);
        Press("SinglePlayer.powerFunction", "wait 1", "SinglePlayer.powerFunction", "wait 8", "SinglePlayer.RestartHole");
        Assert.Equal("2", Game.holeText.text);
        Assert.Equal("0", Game.scoreText.text);
        Assert.Equal(0, FromTee(Game.gameObject, Game.holeStarts[1]));
        // From hole 2, two steps back go to hole 1 and then wrap round to hole 18, holeStarts[17].
        Press("SinglePlayer.PreviousHole", "SinglePlayer.PreviousHole");
        Assert.Equal("18", Game.holeText.text);
        Assert.Equal(0, FromTee(Game.gameObject, Game.holeStarts[17]));
    }

    [Fact]
    public void PracticeStartsTheCourseOverAfterTheLastHole()
    {
        StartRound(1, practice: true);
        // One step back from hole 1 reaches hole 18; an ace there wraps round to hole 1 with no
        // round-complete panel.
        Press("SinglePlayer.PreviousHole");
        HoleInOne("SinglePlayer");
        Assert.Equal("1", Game.holeText.text);
        Assert.False(Game.roundCompletePanel.activeSelf);
    }

    [Fact]
    public void InGameMenuScorecardMuteRateAndHome()
    {
        StartRound(1);
        // ShowScorecard toggles the card; Mute mutes the ball's AudioSource; Rate prints the store
        // address it opens.
        Press("SinglePlayer.ShowScorecard");
        Assert.True(Game.scorecard.activeSelf);
        Press("SinglePlayer.ShowScorecard", "SinglePlayer.Mute");
        Assert.False(Game.scorecard.activeSelf);
        Assert.True(Game.GetComponent<AudioSource>().mute);
        Press("SinglePlayer.Rate");
        Assert.Contains("open market://details?id=com.example.minigolf2", output.ToString());

        // Home asks first: No keeps the game, while Yes returns to the menu canvas.
        Press("SinglePlayer.Home");
        Assert.True(Game.homePanel.activeSelf);
        Press("SinglePlayer.No");
        Assert.False(Game.homePanel.activeSelf);
        Press("SinglePlayer.Home", "SinglePlayer.Yes");
        Assert.True(Scene.menu.menuCanvas.gameObject.activeSelf);
        Assert.False(Scene.menu.gameCanvas.gameObject.activeSelf);

        // Mute carries into the next round with the Muted sign showing, and pressing Mute again
        // unmutes.
        StartRound(1);
        Assert.True(Game.GetComponent<AudioSource>().mute);
        Assert.True(Game.muteMusic.activeSelf);
        Press("SinglePlayer.Mute");
        Assert.False(Game.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void AnAdShowsAfterHoleNine()
    {
        StartRound(1);
        for (int hole = 0; hole < 9; hole++)
        {
            // No ad shows while the first nine holes are played; by hole 10 one has.
            Assert.DoesNotContain("ad shown", output.ToString());
            HoleInOne("SinglePlayer");
        }
        Assert.Equal("10", Game.holeText.text);
        Assert.Contains("ad shown", output.ToString());
    }

    [Fact]
    public void NoAdsOnceRemoved()
    {
        // Saving removeAds as 1 before the round keeps the ad from showing after hole 9.
        PlayerPrefs.SetInt("removeAds", 1);
        StartRound(1);
        for (int hole = 0; hole < 9; hole++)
        {
            HoleInOne("SinglePlayer");
        }
        Assert.Equal("10", Game.holeText.text);
        Assert.DoesNotContain("ad shown", output.ToString());
    }
}
