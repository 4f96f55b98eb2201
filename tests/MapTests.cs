/*
 * Drives the world map with typed key scripts, either reading the log from HostRun.Run or starting
 * a run and checking objects between typed steps. Some tests change the saved map squares or the
 * sun count mid-run, so the outcome depends only on the state being tested.
 */
using Xunit;

public class MapTests
{
    [Fact]
    public void ALockedSquareRefusesTheMove()
    {
        // Each right move gets 60 waits to finish. The third is refused, so the ring stays at x 10
        // and the map's audio source holds the error sound.
        string output = HostRun.Run(HostRun.ToMap + ";hold right 3;wait 60;hold right 3;wait 60;hold right 3;wait 60;show /Mapa/Aro;show /Mapa");
        Assert.Contains("show /Mapa/Aro: active at (10.0, 0.0, 0.0)", output);
        Assert.Contains("component AudioSource clip errorSound", output);
    }

    [Fact]
    public void TheRabbitHopsOverTheStoneAndTakesTheMapSun()
    {
        // The long waits let the rabbit finish its hop over the stone, so the suns label already
        // reads x1 for the single map sun.
        string output = HostRun.Run(HostRun.ToMap + ";hold right 3;wait 150;hold right 3;wait 200;show /HUD/MainHUD/Camera/AnchorDer/PanelDer/Soles/labelSoles");
        Assert.Contains("Sol del Mapa cogido", output);
        Assert.Contains("text \"x1\"", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void UpFromTheThirdSquareTakesItsAlternativeOnlyWithTheSunsItNeeds()
    {
        HostRun.Start(HostRun.NewDataPath());
        HostRun.Type(HostRun.ToMap + ";hold right 3;wait 100;hold right 3;wait 150");
        Mapa mapa = SavingSystem.Instance().mapa;
        // Square 3 is unlocked and the sun count set by hand, so only the sun count can decide
        // whether the up move is allowed.
        mapa.Casillas[3].activa = true;
        MainScript.Instance().soles = 4;
        HostRun.Type("hold up 3;wait 60");
        // With 4 suns the move is refused: the current square stays 2 and the error sound plays.
        // With 5 the same input reaches square 3.
        Assert.Equal(2, mapa.idCasillaActual);
        Assert.Equal("errorSound", mapa.audio.clip.name);
        MainScript.Instance().soles = 5;
        HostRun.Type("hold up 3;wait 60");
        Assert.Equal(3, mapa.idCasillaActual);
    }

    [Fact]
    public void TheDemosSquareShowsTheSunOfTheLevelItLacksForbiddenAndPlaysOnlyItsOwn()
    {
        HostRun.Start(HostRun.NewDataPath());
        HostRun.Type(HostRun.ToMap);
        // Square 2 is marked completed before walking, which sets the sun textures that the demos
        // square shows.
        SavingSystem.Instance().mapa.Casillas[2].completada = true;
        HostRun.Type("hold right 3;wait 100;hold right 3;wait 150");
        MainScript game = MainScript.Instance();
        Assert.Equal("materialSinSol", game.sol2.renderer.material.mainTexture.name);
        Assert.Equal("materialSolForbidden", game.sol3.renderer.material.mainTexture.name);
        HostRun.Type("press space;wait 5");
        Assert.Equal(new[] { 7, 8 }, game.levels);
    }
}
