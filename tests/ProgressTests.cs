/*
 * Drives the game through HostRun in two ways. Run starts a separate host process and checks the
 * text it printed, including what the show commands print. FuseTests.Level4 and HostRun.StartLevel
 * instead start the game in this process, after which a test can set MainScript fields directly
 * and check them, or check the log. Commands are semicolon-separated; each wait or hold counts
 * frames. In-process tests share the one static game and log, which HostRun.Start resets, so each
 * test must start its own game before it reads either.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    const string Right = "/HUD/MainHUD/Camera/AnchorDer/PanelDer";
    /// <summary>
    /// This is the same list that HostRun.Start clears and fills. Only the in-process tests read
    /// it; Run tests read the output that Run returns.
    /// </summary>
    readonly List<string> log = HostRun.Log;

    // A quick win earns gold and goes on to the next level, where the camera follows the penguin within the bounds; the
    // run quit (from the level to the map, and from the map) reports the level's points and sun.
    [Fact]
    public void WinningALevelQuicklyEarnsGoldCountsItsPointsAndSunGoesOnToTheNextAndIsReported()
    {
        const string Quit = ";press escape;wait 20;hold down 3;wait 30;hold down 3;wait 20;press space;wait 30;press space;wait 150";
        // The walk left, space, walk left sequence is the same one LevelTests uses to carry the
        // bomb past the left bound. Each show prints an object's state into the output for the
        // checks below.
        string output = HostRun.Run(HostRun.ToLevel4 + ";hold left 100;wait 20;press space;wait 40;hold left 250;wait 100;show /HUD/Medalla;wait 400;show "
            + Right + "/Record/labelPuntos;show " + Right + "/Soles/labelSoles;wait 200;hold left 100;wait 50;show /Camera;show /penguin1" + Quit + Quit);
        Assert.Contains("child oro\n", output);
        Assert.Contains("Sol cogido", output);
        Assert.Contains("Apagada!!!", output);
        Assert.Contains("Victoria en", output);
        Assert.Contains("Starting Level 5", output);
        // This matches a label like "0001234": three zeros, then a four-digit score of at least
        // 1000. That agrees with puntos=1\d{3} in the report.
        Assert.Matches("text \"000[1-9][0-9]{3}\"", output);
        Assert.Contains("text \"x1\"", output);
        float z = CharacterTests.At(output, "/Camera").z;
        Assert.InRange(z, -5f, 30f);
        // A camera within half a unit of the penguin is following it, not held at one of the
        // bounds.
        Assert.InRange(z - CharacterTests.At(output, "/penguin1").z, -0.5f, 0.5f);
        // Both per-level lists count from level 0, so the fifth entry belongs to level 4, the
        // level that was won.
        Assert.Matches(@"InformeGA: event=Informe .*puntos=1\d{3} .*puntosByLevel=0,0,0,0,1\d{3},.*solesByLevel=False,False,False,False,True,", output);
    }

    [Fact]
    public void WinningTheSquaresLastLevelCompletesItBackOnTheMapWithoutSavingTheDemo()
    {
        const string Win = ";hold left 100;wait 20;press space;wait 40;hold left 250;wait 700";
        string data = HostRun.NewDataPath();
        // The data path is passed in so the test can look inside the save folder after the run.
        string output = HostRun.Run(HostRun.ToLevel4 + Win + Win + Win + ";show /CameraM", data);
        Assert.Contains("Starting Level 6", output);
        Assert.Contains("Casilla2 (Casilla) va a ser marcada como completada", output);
        Assert.Contains("show /CameraM: active", output);
        Assert.Empty(System.IO.Directory.GetFiles(data, "profile*"));
    }

    [Fact]
    public void PointsKeepTheBestOfTheLevelAndGiveALifeEachFiveThousand()
    {
        MainScript game = FuseTests.Level4("");
        // Worked numbers: 3000 stays below 5000, so lives stay at 5. The next 3000 makes 6000 and
        // gives the sixth life. The jump to 16000 is expected to give only one more life, which
        // makes 7.
        game.sumarPuntos(3000);
        Assert.Equal(3000, game.misRecords[4]);
        Assert.Equal(5, game.vidas);
        game.sumarPuntos(3000);
        Assert.Equal(6000, game.GetPuntosTotales());
        Assert.Equal(6, game.vidas);
        // The two frames give the HUD label time to show the new count.
        HostRun.Type("wait 2");
        Assert.Equal("x6", GameObject.Find("/HUD/MainHUD/Camera/AnchorIzq/PanelIzq/Vidas/labelVidas").GetComponent<Texto>().text);
        game.sumarPuntos(10000);
        Assert.Equal(16000, game.GetPuntosTotales());
        Assert.Equal(7, game.vidas);
    }

    // Winning level 25, the demo's last, shows the thank-you sign and then ends the game: the beaten record saved, the
    // report sent and back to the start.
    [Fact]
    public void WinningLevel25SavesTheRecordReportsAndGoesBackToTheStart()
    {
        MainScript game = HostRun.StartLevel(25);
        // The test expects this preset record to be the value that reads back from the save.
        game.record = 20000;
        HostRun.Type("wait 300;hold left 100;wait 20;press space;wait 40;hold left 250;wait 1000");
        Assert.Contains(log, l => l.StartsWith("InformeGA: event=Informe") && l.Contains("victorioso=True"));
        // One of these lines comes from the first start and the other from going back to it.
        Assert.Equal(2, log.FindAll(l => l.StartsWith("Pronto empezamos a cargar")).Count);
        Assert.Equal(20000, SavingSystem.Instance().LoadRecord());
    }

    // The record screen's switch button held plays its sound once, from the press, and goes back to the start once.
    [Fact]
    public void TheRecordScreensSwitchHeldActsOnce()
    {
        HostRun.Start(HostRun.NewDataPath());
        HostRun.Type("pads 1;wait 150");
        MainScript game = MainScript.Instance();
        game.showAlarm();
        // This is 55 frames after the press. A hold that set the sound off again on later frames
        // would still have it playing.
        HostRun.Type("hold joystick 1 button 5 30;wait 25");
        Assert.False(game.recordFinal.audio.isPlaying);
        HostRun.Type("wait 100");
        Assert.Equal(2, log.FindAll(l => l.StartsWith("Pronto empezamos a cargar")).Count);
    }

    [Fact]
    public void LosingTheLastLifeSavesTheRecordReportsAndGoesBackToTheStart()
    {
        MainScript game = FuseTests.Level4("");
        // With no lives left, this defeat is the last one.
        game.vidas = 0;
        game.record = 20000;
        game.Derrota(Vector3.zero);
        HostRun.Type("wait 400");
        Assert.Contains(log, l => l.StartsWith("InformeGA: event=Informe") && l.Contains("derrotado=True"));
        Assert.Equal(2, log.FindAll(l => l.StartsWith("Pronto empezamos a cargar")).Count);
        Assert.Equal(20000, SavingSystem.Instance().LoadRecord());
    }
}
