/*
 * Boots the game with typed scripts and checks the title: the scenes loaded, the music, the
 * highlight moving down the menu, quitting, an early key press, and holding r at boot, which
 * removes saved files.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    const string Panel = "/HUD/MainHUD/Camera/Anchor/Panel";

    [Fact]
    public void BootLoadsTheScenesAndShowsTheTitle()
    {
        string output = HostRun.Run("wait 100;show " + Panel + "/mainScreen;show /Camera;press space;wait 30;show " + Panel + "/demoRapida/Label");
        Assert.Contains("Pronto empezamos a cargar", output);
        Assert.Contains("LOADED: MenuMain", output);
        Assert.Contains("LOADED: Level1", output);
        Assert.Contains("Loader loaded", output);
        Assert.Contains("show " + Panel + "/mainScreen: active", output);
        Assert.Contains("component AudioSource clip mainThemeMusic volume 1 playing loop", output);
        Assert.Contains("text \"Play\"", output);
        Assert.DoesNotContain("Exception", output);
    }

    // show marks the button the title menu highlights, and the dialogs wait hidden.
    [Fact]
    public void ShowFollowsTheHighlightDownTheTitleMenu()
    {
        // Shows the options button before and after moving down, so the split gives the first
        // show's text in shows[1] and the second's in shows[2].
        string output = HostRun.Run("wait 100;press space;wait 30;show " + Panel + "/opciones;hold down 3;wait 40;show " + Panel + "/opciones;show " + Panel);
        string[] shows = output.Split("show " + Panel + "/opciones:");
        Assert.DoesNotContain("(highlighted)", shows[1]);
        Assert.Contains("component UIButton (highlighted)", shows[2]);
        Assert.Contains("child SEGURO (inactive)", output);
    }

    [Fact]
    public void TheTitleExitAsksAndQuits()
    {
        // Two downs reach exit. The first space asks and the second confirms.
        string output = HostRun.Run("wait 100;press space;wait 30;hold down 3;wait 40;hold down 3;wait 40;press space;wait 60;press space;wait 60");
        Assert.Contains("Saliendo...", output);
        Assert.Contains("Application.Quit", output);
    }

    // The map is built while the title shows: a press before the menu starts no level, and a new game still reaches one.
    [Fact]
    public void APressAsTheTitleAppearsStartsNoLevel()
    {
        HostRun.Start(HostRun.NewDataPath());
        // The press at wait 20 comes before the menu can take it. The 400 waits give any level
        // time to start.
        HostRun.Type("wait 20;press space;wait 400");
        Assert.DoesNotContain(HostRun.Log, l => l.StartsWith("Starting Level") || l.Contains("Exception"));
        HostRun.Type(HostRun.ToLevel4);
        Assert.Contains(HostRun.Log, l => l.StartsWith("Starting Level 4 "));
    }

    [Fact]
    public void HoldingRAtBootDeletesTheRecordAndTheProfiles()
    {
        string data = HostRun.NewDataPath();
        // Empty files are enough. Holding r for two frames at boot must remove both the record and
        // the profile.
        File.WriteAllText(Path.Combine(data, "record.ibg"), "");
        File.WriteAllText(Path.Combine(data, "profile2.ibg"), "");
        HostRun.Run("hold r 2", data);
        Assert.False(File.Exists(Path.Combine(data, "record.ibg")));
        Assert.False(File.Exists(Path.Combine(data, "profile2.ibg")));
    }
}
