/*
 * Starts the game through Host.Start, runs each test's commands through Host.Run, and checks the
 * state lines these return, along with objects read straight from the engine's scene after play.
 * Each Play restarts from the title, which clears the scene, while the static
 * GameDirector.sceneName carries on between plays. Cubes and Turned read the count of drawn line
 * cubes and the way each cube is turned.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Plays the game through the example's commands and reads the lines it shows. One class, so the
// engine's static state is never shared between threads.
public class GameTests
{
    /// <summary>
    /// Item 0 is the title's state from Start, so item i is the line after the i-th command.
    /// </summary>
    static string[] Play(params string[] commands) => new[] { Host.Start() }.Concat(commands.Select(Host.Run)).ToArray();

    /// <summary>
    /// A line without a cubes field, as outside a stage, leaves the group empty and makes int.Parse
    /// throw.
    /// </summary>
    static int Cubes(string shown) => int.Parse(Regex.Match(shown, @"cubes (\d+)").Groups[1].Value);

    /// <summary>
    /// Compares transform.right with (x, y) to within 0.01, as normalised directions are not exact.
    /// </summary>
    static bool Turned(GameObject cube, float x, float y) => Mathf.Abs(cube.transform.right.x - x) < 0.01f && Mathf.Abs(cube.transform.right.y - y) < 0.01f;

    [Fact]
    public void TitleTapOpensStageSelect()
    {
        Assert.Equal(new[] { "TitleScene", "StageSelectScene" }, Play("press 123 456"));
    }

    [Fact]
    public void StageButtonsOpenTheirStageAndRememberIt()
    {
        Assert.StartsWith("GameScene | コイン×00 |", Play("press 0 0", "button Stage1")[2]);
        Assert.Equal("GameScene", GameDirector.sceneName);
        Assert.StartsWith("GameScene2 | コイン×00 |", Play("press 0 0", "button Stage2")[2]);
        Assert.Equal("GameScene2", GameDirector.sceneName);
    }

    [Fact]
    public void PlayerRunsRightPushedOnlyBelowSpeedTwo()
    {
        string[] shown = Play("press 0 0", "button Stage1", "wait 0.02", "wait 1");
        // Consistent with pushes of 0.80 a frame: one 0.02 s frame gives speed 0.80 and x 0.016,
        // shown as 0.02; then 1.60 and 2.40, after which the speed is no longer below two.
        Assert.Contains("player (0.02, 0.00) velocity (0.80, 0.00) RunTrigger", shown[3]);
        Assert.Contains("velocity (2.40, 0.00) RunTrigger", shown[4]);
    }

    [Fact]
    public void CameraFollowsThePlayersXOnly()
    {
        // Touching the enemy stops the player, so the put position holds and the camera takes its
        // x 3 but not its y 1.
        Assert.Contains("camera 3.00", Play("press 0 0", "button Stage1", "touch Enemy", "put Player 3 1")[4]);
        Vector3 camera = Camera.main.transform.position;
        Assert.Equal((0f, -10f), (camera.y, camera.z));
    }

    [Fact]
    public void DragLaysTurnedCubesFromThePressPointButAShortMoveNone()
    {
        // The stopped player keeps the view still, so each screen point stands for one world point.
        string[] shown = Play("press 0 0", "button Stage1", "touch Enemy", "put Player 0 0", "press 400 300 402 300", "wait 0.3", "press 400 300 500 350 500 450");
        Assert.Equal(0, Cubes(shown[5]));
        GameObject[] cubes = GameObject.FindGameObjectsWithTag("CubeLine");
        Assert.Equal(Cubes(shown[7]), cubes.Length);
        Vector3 first = cubes[0].transform.position;
        Assert.Equal((0f, 0f, 0f), (first.x, first.y, first.z));
        Assert.All(cubes, cube => Assert.Equal(0f, cube.transform.position.z));
        Assert.True(cubes.Count(cube => Turned(cube, 0.894f, 0.447f)) >= 20);
        Assert.True(cubes.Count(cube => Turned(cube, 0, 1) && cube.transform.position.x == 1f) >= 20);
        Assert.Equal(cubes.Length, cubes.Count(cube => Turned(cube, 0.894f, 0.447f) || Turned(cube, 0, 1)));
        // A stroke at exactly 45 degrees lays cubes too.
        Play("press 0 0", "button Stage1", "touch Enemy", "put Player 0 0", "press 400 300 450 350");
        GameObject[] diagonal = GameObject.FindGameObjectsWithTag("CubeLine");
        Assert.True(diagonal.Length >= 10);
        Assert.All(diagonal, cube => Assert.True(Turned(cube, 0.707f, 0.707f) && cube.transform.position.x == cube.transform.position.y));
    }

    [Fact]
    public void DoubleTapErasesTheLinesButSlowerTapsDoNot()
    {
        // The tap just after a stroke erases it, while the one after a 0.5 s wait leaves the count
        // as it was.
        string[] shown = Play("press 0 0", "button Stage1", "press 400 300 500 300", "press 400 300", "press 400 300 500 300", "wait 0.5", "press 400 300");
        Assert.True(Cubes(shown[3]) > 0);
        Assert.Equal(0, Cubes(shown[4]));
        Assert.True(Cubes(shown[5]) > 0);
        Assert.Equal(Cubes(shown[5]), Cubes(shown[7]));
    }

    [Fact]
    public void TouchingACoinCountsRemovesAndSoundsIt()
    {
        string shown = Play("press 0 0", "button Stage1", "wait 0.1", "touch Coin")[4];
        Assert.StartsWith("GameScene | コイン×01 |", shown);
        Assert.EndsWith("sounds music coin", shown);
        // Stage 1 has five coins, at x 3 to 27, so one is gone.
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Coin").Length);
    }

    [Fact]
    public void EnemyStopsThePlayerAndOpensGameOverTwoSecondsLater()
    {
        // The hit stops the music, and the scene changes only within the 0.1 s after a 1.9 s wait.
        string[] shown = Play("press 0 0", "button Stage1", "wait 0.1", "touch Enemy", "wait 1.9", "wait 0.1");
        Assert.Contains("velocity (0.00, 0.00) DamageTrigger", shown[4]);
        Assert.EndsWith("sounds hit", shown[4]);
        Assert.StartsWith("GameScene |", shown[5]);
        Assert.Equal("GameOverScene", shown[6]);
    }

    [Fact]
    public void FallingBelowMinus5Point5EndsTheRun()
    {
        string[] shown = Play("press 0 0", "button Stage1", "wait 0.1", "put Player 0 -5", "put Player 0 -6", "wait 1.9", "wait 0.1");
        // At y -5 the player still runs; at -6 it stops where it was put.
        Assert.Contains("velocity (2.40, 0.00)", shown[4]);
        Assert.EndsWith("sounds music", shown[4]);
        Assert.Contains("player (0.00, -6.00) velocity (0.00, 0.00)", shown[5]);
        Assert.StartsWith("GameScene |", shown[6]);
        Assert.Equal("GameOverScene", shown[7]);
    }

    [Fact]
    public void GoalShowsTheCoinsAndATapReturnsToTheTitleWithNone()
    {
        string[] shown = Play("press 0 0", "button Stage1", "wait 0.1", "touch Coin", "touch GoalLine", "press 1 1", "press 0 0", "button Stage1");
        // The clear screen shows the one coin taken; after the tap to the title a new stage shows
        // none.
        Assert.Equal("ClearScene | 取得コイン 01", shown[5]);
        Assert.Equal("TitleScene", shown[6]);
        Assert.StartsWith("GameScene | コイン×00 |", shown[8]);
    }

    [Fact]
    public void FlyingEnemiesAppearPastTheGoalAndDriftLeft()
    {
        string[] shown = Play("press 0 0", "button Stage1", "wait 9.9", "wait 0.2", "wait 1", "touch FlyEnemy");
        Assert.DoesNotContain("fly", shown[3]);
        // The y is matched as a whole number ending in .00; one second later the same enemy has
        // moved one unit left.
        Match fly = Regex.Match(shown[4], @"fly \((.+), (.+)\.00\) ");
        float x = float.Parse(fly.Groups[1].Value);
        Assert.InRange(x, 49.8f, 50f);
        Assert.InRange(int.Parse(fly.Groups[2].Value), -4, 4);
        Assert.Contains($"fly ({x - 1:0.00}, {fly.Groups[2].Value}.00)", shown[5]);
        Assert.EndsWith("sounds hit", shown[6]);
    }

    [Fact]
    public void ASlowPlayerMeetingALineIsPushedAlongIt()
    {
        string[] shown = Play("press 0 0", "button Stage1", "press 400 300 500 350", "touch CubeLine", "touch CubeLine");
        // The first touch of the drawn line turns the velocity to (2.44, 0.02); a second touch
        // leaves it so.
        Assert.Contains("velocity (2.40, 0.00)", shown[3]);
        Assert.Contains("velocity (2.44, 0.02)", shown[4]);
        Assert.Contains("velocity (2.44, 0.02)", shown[5]);
    }

    [Fact]
    public void GameOverResetsTheCoinsAndRetriesTheLastStageOrGoesToTheTitle()
    {
        string[] shown = Play("press 0 0", "button Stage2", "wait 0.1", "touch Coin", "touch Enemy", "wait 2", "button Retry", "touch Enemy", "wait 2", "button Title");
        Assert.Equal("GameOverScene", shown[6]);
        // Retry reloads GameScene2, the stage last chosen, with the coins back at 00.
        Assert.StartsWith("GameScene2 | コイン×00 |", shown[7]);
        Assert.Equal("TitleScene", shown[10]);
    }
}
