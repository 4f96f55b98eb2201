using Xunit;

public class MapTests
{
    [Fact]
    public void ANewGameMovesOverTheMapAndEntersALevel()
    {
        string output = HostRun.Run(HostRun.ToMap + ";show /Mapa/Aro;hold right 3;wait 100;show /Mapa/Aro;show /penguinMapa;press space;wait 200");
        Assert.Contains("nuevoJuego = True", output);
        Assert.Contains("show /Mapa/Aro: active at (0.0, 0.0, 0.0)", output);
        Assert.Contains("show /Mapa/Aro: active at (5.0, 0.0, 0.0)", output);
        Assert.Matches(@"show /penguinMapa: active at \([1-9]", output);
        Assert.Contains("Play From Map", output);
        Assert.Contains("Starting Level 4", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ALockedSquareRefusesTheMove()
    {
        string output = HostRun.Run(HostRun.ToMap + ";hold right 3;wait 60;hold right 3;wait 60;hold right 3;wait 60;show /Mapa/Aro;show /Mapa");
        Assert.Contains("show /Mapa/Aro: active at (10.0, 0.0, 0.0)", output);
        Assert.Contains("component AudioSource clip errorSound", output);
    }

    [Fact]
    public void TheRabbitHopsOverTheStoneAndTakesTheMapSun()
    {
        string output = HostRun.Run(HostRun.ToMap + ";hold right 3;wait 150;hold right 3;wait 200;show /HUD/MainHUD/Camera/AnchorDer/PanelDer/Soles/labelSoles");
        Assert.Contains("Sol del Mapa cogido", output);
        Assert.Contains("text \"x1\"", output);
        Assert.DoesNotContain("Exception", output);
    }
}
