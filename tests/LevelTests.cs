using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void ALevelEnteredFromTheMapLoadsItsFileAndHandsControlOver()
    {
        string output = HostRun.Run(HostRun.ToMap + ";hold right 3;wait 100;press space;wait 100;show /penguin1;show /bomba1;show /Camera;wait 300");
        Assert.Contains("LevelLoader in action...", output);
        Assert.Contains("Starting Level 4", output);
        Assert.Contains("Bomba 1 creada", output);
        Assert.Matches(@"show /penguin1: active at \(0\.0, [-0-9.]+, 6\.0\)", output);
        Assert.Contains("show /bomba1: active at (0.0, 1.0, 14.0)", output);
        Assert.Contains("component AudioSource clip selvaMusic", output);
        Assert.Contains("Go en", output);
    }

    [Fact]
    public void TheLevelFileSetsThresholdsBombsAndBounds()
    {
        HostRun.Start(HostRun.NewDataPath());
        HostRun.Type(HostRun.ToMap + ";hold right 3;wait 100;press space;wait 100");
        MainScript main = MainScript.Instance();
        Assert.Equal(new[] { 350, 650, 950 }, new[] { main.oneStar, main.twoStars, main.threeStars });
        Assert.Equal(new Vector3(350, 650, 950), LevelLoader.Instance().GetRecord(4));
        Assert.Equal(Vector3.zero, LevelLoader.Instance().GetRecord(29));
        Assert.Equal(1, main.GetBombas());
        Assert.Equal(new Vector3(0f, 1f, 14f), main.GetBomba(0).transform.position);
        Assert.Equal(30f, main.boundIzquierdo);
        Assert.Equal(-5f, main.boundDerecho);
        Assert.True(main.introRunning);
    }

    [Fact]
    public void ActionSkipsTheIntroAndTheCameraStaysWithinTheBounds()
    {
        HostRun.Start(HostRun.NewDataPath());
        HostRun.Type(HostRun.ToMap + ";hold right 3;wait 100;press space;wait 100;hold space 10;wait 110");
        Assert.False(MainScript.Instance().introRunning);
        HostRun.Type("wait 600");
        float z = GameObject.Find("/Camera").transform.position.z;
        Assert.InRange(z, -5f, 30f);
    }

    [Fact]
    public void TheFirstLevelPlaysItsTimedOpeningScene()
    {
        string output = HostRun.Run(HostRun.ToMap + ";press space;wait 250");
        Assert.Contains("Starting Level 1", output);
        Assert.Contains("Effect", output);
    }
}
