using System.Text.RegularExpressions;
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
        Assert.Equal(new[] { 900, 1800, 2700 }, new[] { main.oneStar, main.twoStars, main.threeStars });
        Assert.Equal(new Vector3(900, 1800, 2700), LevelLoader.Instance().GetRecord(4));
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

    // The opening scene's actions: the sound, both camera clips, the carrot gone; the rabbit, once selected, walks right
    // and stops, ending its aura; the penguin, scared in the intro, walks again when the scene walks it right.
    [Fact]
    public void TheFirstLevelPlaysItsTimedOpeningScene()
    {
        string output = HostRun.Run(HostRun.ToMap + ";press space;wait 280;show /Level1/Zana;press tab;wait 100;show /conejo1;show /Level1/Aura;"
            + "press left shift;show /penguin1;wait 300;show /penguin1");
        Assert.Contains("Starting Level 1", output);
        Assert.Contains("Effect", output);
        Assert.Equal(2, Regex.Matches(output, @"\*\*\* C\b").Count);
        Assert.Contains("show /Level1/Zana: none", output);
        Assert.True(CharacterTests.At(output, "/conejo1").z < 6f);
        Assert.Contains("show /Level1/Aura: none", output);
        Assert.True(CharacterTests.At(output, "/penguin1", 1).z < CharacterTests.At(output, "/penguin1").z - 1f);
    }

    [Fact]
    public void AfterAWinTheNextLevelsCameraFollowsThePenguinWithinTheBounds()
    {
        string output = HostRun.Run(HostRun.ToLevel4 + ";hold left 100;wait 20;press space;wait 40;hold left 250;wait 700;hold left 100;wait 50;show /Camera;show /penguin1");
        Assert.Contains("Starting Level 5", output);
        float z = CharacterTests.At(output, "/Camera").z;
        Assert.InRange(z, -5f, 30f);
        Assert.InRange(z - CharacterTests.At(output, "/penguin1").z, -0.5f, 0.5f);
    }

    [Fact]
    public void AReloadedLevelsHolesTakeTheNewTimeOfDay()
    {
        HostRun.Start(HostRun.NewDataPath());
        HostRun.Type(HostRun.ToLevel4);
        MainScript game = MainScript.Instance();
        game.dayIndex = 9;
        game.Derrota(Vector3.zero);
        HostRun.Type("wait 400");
        Assert.Equal("HOLEMaterialEvening", game.GetGameLevel().renderer.sharedMaterials[1].name);
    }
}
