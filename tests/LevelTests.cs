using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelTests
{
    // A new game moves over the map to the second square and enters its first level, laid out as its file says; a night
    // level plays its music's night version.
    [Fact]
    public void ANewGameMovesOverTheMapAndEntersALevelAsItsFileSays()
    {
        HostRun.Start(HostRun.NewDataPath());
        HostRun.Type(HostRun.ToMap + ";hold right 3;wait 161");
        Assert.Equal(new Vector3(5f, 0f, 0f), GameObject.Find("/Mapa/Aro").transform.position);
        Assert.True(GameObject.Find("/penguinMapa").transform.position.x > 1f);
        HostRun.Type("press space;wait 100");
        MainScript main = MainScript.Instance();
        Assert.Equal(new[] { 350, 650, 950 }, new[] { main.oneStar, main.twoStars, main.threeStars });
        Assert.Equal(new Vector3(350, 650, 950), LevelLoader.Instance().GetRecord(4));
        Assert.Equal(Vector3.zero, LevelLoader.Instance().GetRecord(29));
        Assert.Equal(1, main.GetBombas());
        Assert.Equal(new Vector3(0f, 1f, 14f), main.GetBomba(0).transform.position);
        Assert.Equal(6f, GameObject.Find("/penguin1").transform.position.z, 2);
        Assert.Equal((30f, -5f), (main.boundIzquierdo, main.boundDerecho));
        Assert.Equal("selvaMusic", main.audio.clip.name);
        Assert.True(main.introRunning);
        HostRun.Type("wait 300");
        string output = string.Join("\n", HostRun.Log);
        foreach (string line in new[] { "nuevoJuego = True", "Play From Map", "LevelLoader in action...", "Starting Level 4", "Bomba 1 creada", "Go en" })
            Assert.Contains(line, output);
        Assert.DoesNotContain("Exception", output);
        LevelLoader.Instance().InitLevel(8);
        Assert.Equal("selvaMusicNight", main.audio.clip.name);
        Assert.True(main.audio.isPlaying);
        LevelLoader.Instance().InitLevel(21);
        HostRun.Type("wait 1");
        Assert.Equal("Level21", main.GetGameLevel().name);
    }

    // With the intro skipped, the penguin carries the bomb past the left bound, and the camera follows it up to the bound.
    [Fact]
    public void ActionSkipsTheIntroAndTheCameraFollowsWithinTheBounds()
    {
        HostRun.Start(HostRun.NewDataPath());
        HostRun.Type(HostRun.ToMap + ";hold right 3;wait 161;press space;wait 100;hold space 10;wait 110");
        Assert.False(MainScript.Instance().introRunning);
        HostRun.Type("hold left 100;wait 20;press space;wait 40;hold left 200;wait 50");
        Assert.True(GameObject.Find("/penguin1").transform.position.z > 31f);
        Assert.InRange(GameObject.Find("/Camera").transform.position.z, 29.5f, 30f);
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
    public void AReloadedLevelsHolesTakeTheNewTimeOfDay()
    {
        MainScript game = FuseTests.Level4("");
        game.dayIndex = 9;
        game.Derrota(Vector3.zero);
        HostRun.Type("wait 400");
        Assert.Equal("HOLEMaterialEvening", game.GetGameLevel().renderer.sharedMaterials[1].name);
    }
}
