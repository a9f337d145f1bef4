/*
 * Drives the game through the same text commands a console user types: each test builds a new
 * Program, feeds commands through a redirected Console.In, runs it to the end of input, then
 * checks the Player fields and the captured screen text. A new Program resets Time and
 * Application.quitting, but PlayerPrefs and Input.axes are static and carry over between runs, so
 * tests that depend on the best time set it first.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests
{
    private const string sixPoints = "hit Win\nhit Win\nhit Win\nhit Win\nhit Win\nhit Win";
    /// <summary>
    /// The 80 frames (1.6 s) between hits let the hidden player come back, since a hit only counts
    /// while both objects are visible.
    /// </summary>
    private const string lostGame = "hit Enemy\nmove 0 0 80\nhit Enemy\nmove 0 0 80\nhit Enemy";
    private Program game;
    private string screen;

    // spielt die Befehle wie von der Standardeingabe
    private Player Play(params string[] commands)
    {
        game = new Program();
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader(string.Join("\n", commands)));
        game.Run();
        screen = output.ToString();
        return game.player;
    }

    [Fact]
    public void StartShowsBestTime()
    {
        PlayerPrefs.SetFloat("bestTime", 12.34f);
        // 12.34 appears with one decimal and a German comma: "12,3".
        Assert.Equal("Bestzeit: 12,3 sec", Play().bestTimeDisplay.text);
    }

    [Fact]
    public void FirstKeyStartsClockAndMoves()
    {
        var player = Play("move 0 0 10", "move 1 1 10");
        Assert.Equal(("", "Zeit: 0,2 sec"), (player.manual.text, player.timeDisplay.text));
        // After 10 frames at (1, 1) starting from (0; -4.4), each axis has moved 2.0, that is 0.2
        // per frame.
        Assert.Contains("Spieler: sichtbar bei (2,00; -2,40)", screen);
    }

    [Fact]
    public void MovesStayInBoundsAndDownIsIgnored()
    {
        Play("move 1 1 1000", "move -1 0 1000");
        // 1000 frames are far more than needed, so these are the bounds the player is held to.
        Assert.Contains("(8,80; 4,40)", screen);
        Assert.Contains("(-8,80; 4,40)", screen);
        // With vertical -1, the expectation is no horizontal move and the manual still shown.
        Assert.Equal(0f, Play("move 1 -1 10").transform.position.x);
        Assert.NotEqual("", game.player.manual.text);
    }

    [Fact]
    public void CollectingPointCountsAndMovesIt()
    {
        var point = Play("hit Win").win.transform.position;
        Assert.Contains("Ton: collect\npointAmountDisplay: 1", screen);
        Assert.InRange(point.x, -8f, 8f);
        Assert.Equal(-3f, point.y, 3);
    }

    [Fact]
    public void SixthPointWins()
    {
        PlayerPrefs.SetFloat("bestTime", 0f);
        var player = Play("move 1 0 50", sixPoints);
        Assert.Contains("Ton: won", screen);
        Assert.Equal(("Gewonnen!", false, false), (player.wonDisplay.text, player.gameObject.activeSelf, player.win.activeSelf));
        // The precision 3 compares the values rounded to three decimals.
        Assert.Equal(0.98f, PlayerPrefs.GetFloat("bestTime"), 3);
    }

    [Fact]
    public void BestTimeKeptOnlyWhenShorter()
    {
        PlayerPrefs.SetFloat("bestTime", 0.5f);
        Play("move 1 0 50", sixPoints);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("bestTime"));
        Play("move 1 0 10", sixPoints);
        // 10 frames give a shorter time than 0.5, so this run replaces the stored best time.
        Assert.Equal(0.18f, PlayerPrefs.GetFloat("bestTime"), 3);
    }

    [Fact]
    public void EnemyTakesLivesUntilLost()
    {
        var player = Play(lostGame);
        Assert.Contains("Ton: damage\npointAmountDisplay: 0\nlifeAmountDisplay: 2", screen);
        Assert.Contains("Ton: gameOver\npointAmountDisplay: 0\nlifeAmountDisplay: 0\nlostDisplay: Verloren!", screen);
        Assert.False(player.gameObject.activeSelf || player.win.activeSelf);
    }

    [Fact]
    public void PlayerBackOnlyAfterOneAndAHalfSeconds()
    {
        // 70 frames are 1.4 s after the hit, still hidden; 10 more make 1.6 s, past 1.5 s.
        var player = Play("move 1 0 10", "hit Enemy", "move 0 0 70");
        Assert.False(player.gameObject.activeSelf);
        game.Frames(10);
        Assert.Equal((0f, -4.4f, true), (player.transform.position.x, player.transform.position.y, player.gameObject.activeSelf));
    }

    [Fact]
    public void LandingOnPlatformSoundsDull()
    {
        Play("hit Platform");
        Assert.Contains("Ton: dull", screen);
    }

    [Fact]
    public void NewGameAfterWinAndLossShowsStartAgain()
    {
        PlayerPrefs.SetFloat("bestTime", 0f);
        Play("move 1 0 10", sixPoints, "new", lostGame, "new");
        // Each Print writes one "Gefahr:" line, so screens[^2] ends with the last screen's texts
        // and the lines above Gefahr, which must match the first screen except for the new best
        // time.
        var screens = screen.Split("Gefahr:");
        Assert.EndsWith(screens[0].Replace("Bestzeit: 0,0", "Bestzeit: 0,2"), screens[^2]);
    }

    [Fact]
    public void NewGameRefusedWhileRunning()
    {
        // The second start is refused while a game runs, so the point count stays 1.
        Assert.Equal("1", Play("move 1 0 10", "hit Win", "new").pointAmountDisplay.text);
    }

    [Fact]
    public void DeleteKeepsZeroBestTime()
    {
        PlayerPrefs.SetFloat("bestTime", 5f);
        Assert.Equal("Bestzeit: 0,0 sec", Play("delete").bestTimeDisplay.text);
        Assert.Equal(0f, PlayerPrefs.GetFloat("bestTime"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        // quit stops the loop, so hit Win is never read.
        Assert.Equal("0", Play("quit", "hit Win").pointAmountDisplay.text);
    }

    [Theory]
    [InlineData("Enemy", 0.2f)]
    [InlineData("Platform", 0.05f)]
    public void EnemiesAndPlatformsMoveBackAndForth(string tag, float factor)
    {
        Play();
        var transform = game.things.Find(thing => thing.tag == tag).transform;
        var start = transform.position.x;
        // Doubling deltaTime doubles the step per frame; the next Program resets it to 0.02.
        Time.deltaTime = 0.04f;
        game.Frames(1);
        Assert.InRange(transform.position.x - start, 0.04f * factor, 0.08f * factor);
        // ohne Wenden wäre es weit über 2 entfernt
        game.Frames(8000);
        // After 8000 frames the object must still lie within 2 of its start, plus one step.
        Assert.InRange(transform.position.x - start, -2f - 0.08f * factor, 2f + 0.08f * factor);
    }
}
