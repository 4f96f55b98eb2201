using Xunit;

public class MapTests
{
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
