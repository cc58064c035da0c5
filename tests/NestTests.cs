/*
 * These xUnit tests drive the Nest scene through Nest.Hold. The constructor rebuilds the scene, so
 * each test starts with Bird at 0 and the chicks at -3 and -5. The tests check hopping and
 * turning, the chirp calling the chicks near the bird, restarting with r, and a hopper with no
 * body logging an error.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NestTests
{
    public NestTests()
    {
        SceneManager.BuildScenes["Nest"] = Nest.Build;
        SceneManager.LoadScene("Nest");
    }

    /// <summary>
    /// Indexes follow creation order: 0 is the bird's hopper, and 1 and 2 are the chicks'.
    /// </summary>
    private static float X(int hopper) =>
        Component.FindObjectsOfType<HopBehaviour>()[hopper].transform.position.x;

    [Fact]
    public void HopsOnlyFromTheGroundAndTurns()
    {
        Nest.Hold("right");
        Assert.StartsWith("Bird x=0.10  ", Nest.Hold("left 5"));
        Assert.Matches("^Bird x=-0.[0-9]+ facing left  Chick 1", Nest.Hold("left 60"));
        Assert.Matches("^Bird x=0.[0-9]+  Chick 1", Nest.Hold("right 60"));
    }

    [Fact]
    public void ChirpCallsTheChicksToTheBird()
    {
        StringWriter log = new();
        // Output is redirected so the "heard the call" messages can be counted.
        Console.SetOut(log);
        float spot = 0;
        BirdBehaviour bird = Component.FindObjectsOfType<BirdBehaviour>()[0];
        bird.OnTweet.AddListener(position => spot = position.x - 1);
        Nest.Hold("right 120");
        Nest.Hold("chirp 90");
        Assert.Equal(2, log.ToString().Split("Chick 2 heard the call!").Length - 1);
        Nest.Hold("left 180");
        Nest.Hold("chirp");
        string ends = Nest.Hold("600");
        // Two equal reports 600 frames apart show that everything has come to rest.
        Assert.Equal(ends, Nest.Hold("600"));
        Assert.InRange(X(1), spot - .5f, spot + .5f);
        Assert.InRange(X(2), spot - .5f, spot + .5f);
    }

    [Fact]
    public void RestartPutsEverythingBack()
    {
        Nest.Hold("left chirp 100");
        Assert.Equal("Bird x=0.00  Chick 1 x=-3.00  Chick 2 x=-5.00", Nest.Hold("r"));
    }

    [Fact]
    public void HopperWithoutBodyLogsAndNeverMoves()
    {
        StringWriter errors = new();
        Console.SetError(errors);
        SceneManager.BuildScenes["Bare"] = () => new Transform("Bare").AddComponent<HopBehaviour>();
        SceneManager.LoadScene("Bare");
        Component.FindObjectsOfType<HopBehaviour>()[0].RequestMove(Directions.Right);
        Assert.Equal("Bare x=0.00", Nest.Hold("30"));
        Assert.Contains("No rigid body found for Bare!", errors.ToString());
    }
}
