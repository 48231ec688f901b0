using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// the scripts share one engine, so the tests take turns
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the start does, with nothing saved, and plays it by pressing the scene's buttons.
public abstract class GolfTest
{
    protected readonly StringWriter output = new StringWriter();

    protected GolfTest()
    {
        // Saved prefs, stub records and the sign-in flag are reset before Load, so the new scene
        // starts from nothing saved.
        PlayerPrefs.DeleteAll();
        PlayGamesPlatform.Instance.scores.Clear();
        PlayGamesPlatform.Instance.achievements.Clear();
        PlayGamesPlatform.Instance.authenticates = true;
        // Output is captured before Load so the log holds everything, since OutOfBounds and the ad
        // tests search it.
        Console.SetOut(output);
        GolfScene.Load();
    }

    protected static GolfScene Scene => GolfScene.Current;

    protected static void Press(params string[] lines)
    {
        foreach (var line in lines)
        {
            // A refused press fails the test and shows the reason as the actual value.
            Assert.Null(GolfScene.Press(line));
        }
    }

    protected static void StartRound(int players, bool practice = false)
    {
        // Never dismisses the sign-in prompt. Practice goes straight to the courses with one
        // player, so it skips the Players step.
        Press("Menu.Never", "Menu.Play");
        Press(practice ? new[] { "Menu.Practice" } : new[] { "Menu.Normal", $"Menu.Players {players}" });
        Press("Menu.Courses 0");
    }

    // holds the power button down for that long, lets go, and lets the ball roll for that long
    protected static void Stroke(string script, float power, float roll = 8) =>
        Press($"{script}.powerFunction", $"wait {power}", $"{script}.powerFunction", $"wait {roll}");

    protected static void Turn(string script, int direction, float seconds) =>
        Press($"{script}.setRotateInt {direction}", $"wait {seconds}", $"{script}.setRotateInt 0");

    // straight at the cup from the tee, with power to spare
    protected static void HoleInOne(string script, float roll = 6) => Stroke(script, 2.5f, roll);

    // lets the game run until the condition holds, for that long at the most
    protected static bool WaitFor(Func<bool> condition, float seconds)
    {
        for (var end = Time.time + seconds; !condition() && Time.time < end;)
        {
            Press("wait 0.1");
        }
        // The condition is checked once more, so one met on the last frame still counts.
        return condition();
    }

    // which way and how long to turn before a 1 s stroke, and the cause it logs: the fence to the right, the pond
    // to the left, and the concrete further round
    public static TheoryData<int, float, string> OutOfBoundsCases => new TheoryData<int, float, string>
    {
        { 1, 0.75f, null },
        { -1, 0.75f, "splash" },
        { -1, 1.1f, "concrete" },
    };

    // turns away from the cup and strikes: the OB text shows, with the cause in the log when there is one to see,
    // and the controls stay hidden until the ball is back
    protected void OutOfBounds(string script, int direction, float turn, string cause, GameObject obText, GameObject mainPanel)
    {
        Turn(script, direction, turn);
        Press($"{script}.powerFunction", "wait 1", $"{script}.powerFunction");
        Assert.True(WaitFor(() => obText.activeSelf, 8));
        var log = output.ToString();
        // With no cause, neither sound name may appear in the log.
        Assert.True(cause == null ? !log.Contains("splash") && !log.Contains("concrete") : log.Contains(cause));
        // This stops when either the OB text hides or the controls return, so the next assert
        // fails if the controls come back while the text still shows.
        Assert.True(WaitFor(() => !obText.activeSelf || mainPanel.activeSelf, 3));
        Assert.False(obText.activeSelf);
    }

    protected static float FromTee(GameObject ball, GameObject tee) => Vector3.Distance(ball.transform.position, tee.transform.position);
}
