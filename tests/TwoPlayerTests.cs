/*
 * Plays two-player rounds through the scene's TwoPlayer component using the base-class input
 * helpers, then checks its public state: whose turn it is, ball positions against the hole starts,
 * the scorecard rows and which panels are active. Each test starts with StartRound(2). It then
 * asserts on Game after each action, and Rows compares the first two scorecard cells of every row
 * in one string.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// jobs 16 to 18: a two-player round, each ball's contacts reaching TwoPlayer through ballAttributes
public class TwoPlayerTests : GolfTest
{
    static TwoPlayer Game => Scene.two;
    /// <summary>
    /// Cells are joined by a space and rows by " / ". With scores 1 and 2 on hole one and empty
    /// second cells, this gives "1  / 2 ".
    /// </summary>
    static string Rows => string.Join(" / ", Scene.rows.Select(row => string.Join(" ", row.Take(2).Select(t => t.text))));

    [Fact]
    public void PlayerOneTeesOffThenPlayerTwoThenTheFartherBall()
    {
        StartRound(2);
        Assert.Equal(0, Game.currentPlayer);
        Assert.Equal(0, FromTee(Game.players[0], Game.holeStarts[0]));
        Stroke("TwoPlayer", 1);
        Assert.Equal(1, Game.currentPlayer);
        Assert.Equal(0, FromTee(Game.players[1], Game.holeStarts[0]));
        // After this weaker stroke player two is still current, because player two's ball lies
        // farther back.
        Stroke("TwoPlayer", 0.5f);
        Assert.Equal(1, Game.currentPlayer);
        Stroke("TwoPlayer", 1);
        Assert.Equal(0, Game.currentPlayer);
        Assert.Equal("1  / 2 ", Rows);
    }

    [Fact]
    public void AHoledBallWaitsAndTheLowerScoreStartsTheNextHole()
    {
        StartRound(2);
        Stroke("TwoPlayer", 1);
        // Once player two holes out, the turn returns to player one, whose remaining stroke
        // finishes the hole.
        HoleInOne("TwoPlayer", 3);
        Assert.True(Game.players[1].GetComponent<ballAttributes>().isInHole);
        Assert.Equal(0, Game.currentPlayer);
        Stroke("TwoPlayer", 1, 2);
        Assert.True(Game.scorecard.activeSelf);
        // Player one scores 2 and player two scores 1, so player two (index 1) opens hole 2 from
        // holeStarts[1].
        Assert.Equal("2  / 1 ", Rows);
        Press("wait 1.5");
        Assert.False(Game.mainPanel.activeSelf);
        Press("wait 2.5");
        Assert.Equal("2", Game.holeText.text);
        Assert.Equal(1, Game.currentPlayer);
        Assert.Equal(0, FromTee(Game.players[1], Game.holeStarts[1]));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EightStrokesEndAPlayersHole(bool penaltyMakesEight)
    {
        StartRound(2);
        Press("TwoPlayer.powerFunction", "TwoPlayer.powerFunction", "wait 2");
        Stroke("TwoPlayer", 1);
        // Player one's strokes: 1 earlier plus 7 presses makes 8. With the penalty, 1 plus 5 makes
        // 6, and the out-of-bounds stroke with its penalty reaches 8.
        for (int i = 0; i < (penaltyMakesEight ? 5 : 7); i++)
        {
            Assert.Equal(0, Game.currentPlayer);
            Press("TwoPlayer.powerFunction", "TwoPlayer.powerFunction", "wait 2");
        }
        if (penaltyMakesEight)
        {
            OutOfBounds("TwoPlayer", 1, 0.75f, null, Game.obText, Game.mainPanel);
        }
        Assert.Equal("8  / 1 ", Rows);
        // At eight strokes the ball is moved to temp's position and the turn passes.
        Assert.Equal(Game.temp.transform.position, Game.players[0].transform.position);
        Assert.Equal(1, Game.currentPlayer);
    }

    [Theory]
    [MemberData(nameof(OutOfBoundsCases))]
    public void OutOfBoundsCostsTheBallWhoseTurnItIsAStroke(int direction, float turn, string cause)
    {
        StartRound(2);
        OutOfBounds("TwoPlayer", direction, turn, cause, Game.obText, Game.mainPanel);
        // A single out-of-bounds shot scores 2, the stroke plus one penalty. The ball goes back to
        // the tee and the same player keeps the turn.
        Assert.Equal("2  / 0 ", Rows);
        Assert.Equal(0, Game.currentPlayer);
        Assert.Equal(0, FromTee(Game.players[0], Game.holeStarts[0]));
    }

    [Fact]
    public void ScorecardCamerasMenuAndARoundToTheEnd()
    {
        StartRound(2);
        Press("TwoPlayer.changeCamera");
        Assert.True(Game.cam2.gameObject.activeSelf);
        // Home followed by No closes the home panel without leaving the round.
        Press("TwoPlayer.changeCamera", "TwoPlayer.Mute", "TwoPlayer.Rate", "TwoPlayer.Home", "TwoPlayer.No");
        Assert.True(Game.cam1.gameObject.activeSelf);
        Assert.True(Game.GetComponent<AudioSource>().mute);
        Assert.Contains("open market://details?id=com.evtavik.minigolf2", output.ToString());
        Assert.False(Game.homePanel.activeSelf);

        for (int hole = 0; hole < 18; hole++)
        {
            HoleInOne("TwoPlayer", 3);
            HoleInOne("TwoPlayer", 5);
        }
        Assert.True(Game.roundCompletePanel.activeSelf);
        Assert.Equal("18", Game.totalScoreText1.text);
        Assert.Equal("18", Game.totalScoreText2.text);
        // Totals of 18 come from 18 holes at one stroke each, and Rows shows only the first two
        // holes.
        Assert.Equal("1 1 / 1 1", Rows);

        Press("TwoPlayer.PlayAgain");
        Assert.False(Game.roundCompletePanel.activeSelf);
        Assert.Equal("1", Game.holeText.text);
        // PlayAgain empties every scorecard cell.
        Assert.Equal("  /  ", Rows);
        Press("TwoPlayer.Home", "TwoPlayer.Yes");
        Assert.True(Scene.menu.menuCanvas.gameObject.activeSelf);
    }
}
