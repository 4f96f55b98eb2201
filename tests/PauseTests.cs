/*
 * Opens the pause menu in level 4 with escape and steps through it with typed keys, checking from
 * the log that continue hides the menu, that restart reloads the level and is counted, and that
 * quitting asks before returning to the map.
 */
using Xunit;

public class PauseTests
{
    const string Panel = "/HUD/MainHUD/Camera/Anchor/Panel";

    [Fact]
    public void PauseThenContinueResumesTheLevel()
    {
        string output = HostRun.Run(HostRun.ToLevel4 + ";press escape;wait 20;show " + Panel + "/Continuar;press space;wait 30;show " + Panel + "/Continuar");
        Assert.Contains("Ha pausado el player 1", output);
        Assert.Contains("show " + Panel + "/Continuar: active", output);
        // The log must report 1.35 as the time scale from before the pause.
        Assert.Contains("Previous Time scale = 1.35", output);
        Assert.Contains("show " + Panel + "/Continuar: inactive", output);
    }

    // Two restarts, then the run quit (from the level to the map, and from the map): the report counts them at the level.
    [Fact]
    public void RestartFromThePauseMenuReloadsTheLevelAndIsCounted()
    {
        // One down then space restarts; the 300 waits let the level reload. Quit takes two downs,
        // then a second space confirms.
        const string Restart = ";press escape;wait 20;hold down 3;wait 20;press space;wait 300";
        const string Quit = ";press escape;wait 20;hold down 3;wait 30;hold down 3;wait 20;press space;wait 30;press space;wait 150";
        string output = HostRun.Run(HostRun.ToLevel4 + Restart + Restart + Quit + Quit);
        // Splitting on the text yields one piece more than it has matches: the first start plus
        // two restarts make 3.
        Assert.Equal(3, output.Split("Starting Level 4").Length - 1);
        // The two restarts are counted at index 4, level 4's place in the list.
        Assert.Contains(" reiniciosByLevel=0,0,0,0,2,0,", output);
    }

    [Fact]
    public void QuitFromALevelAsksAndReturnsToTheMap()
    {
        // SEGURO is shown before the confirming press, so its text is the question being asked.
        string output = HostRun.Run(HostRun.ToLevel4 + ";press escape;wait 20;hold down 3;wait 30;hold down 3;wait 20;press space;wait 30;show " + Panel + "/SEGURO;press space;wait 150;show /CameraM");
        Assert.Contains("text \"Back to the map?\"", output);
        Assert.Contains("show /CameraM: active", output);
    }
}
