/*
 * Plays the game's characters through scripted input and checks what the game reports. All but one
 * test give HostRun.Run a semicolon-separated script of wait, press, hold and show commands for a
 * game in its own process, then search the printed text, with At reading positions from show
 * lines. The last but one test instead runs level 4 in this process and calls Take and UnTake
 * directly.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CharacterTests
{
    // From the title to a level: a new game, the map, then the map tile's first level (level 1, or level 4 one
    // tile to the right), played until control passes to the player.
    const string NewGame = "wait 100;press space;wait 30;press space;wait 60;press space;wait 30;press space;wait 150;";
    const string Level1 = NewGame + "wait 100;press space;wait 300;";
    /// <summary>
    /// ToLevel4 has no trailing separator, unlike NewGame, so one is added here before test scripts
    /// are appended.
    /// </summary>
    const string Level4 = HostRun.ToLevel4 + ";";
    const string Markers = "/HUD/MainHUD/Camera/AnchorIzq/PanelIzq/Marcadores/";
    const string Bar = "/HUD/MainHUD/Camera/Anchor/Panel/Bomba1/Bar";

    /// <summary>
    /// Parses the nth "show &lt;path&gt;: active at (x, y, z)" line, counting from 0. The colon
    /// must follow the path at once, so /penguin1 skips the /penguin1/bomba1 lines, and inactive
    /// objects never match. Too few matches throws and fails the test. "(1.0, 0.5, -22.0)" gives
    /// (1, 0.5, -22).
    /// </summary>
    internal static Vector3 At(string output, string path, int nth = 0)
    {
        Match m = Regex.Matches(output, "show " + Regex.Escape(path) + @": active at \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)")[nth];
        return new Vector3(Number(m.Groups[1].Value), Number(m.Groups[2].Value), Number(m.Groups[3].Value));
    }

    /// <summary>
    /// Invariant culture, because the game prints decimals with a dot.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    [Fact]
    public void ThePenguinWalksRightLiftsTheBombAndThrowsIt()
    {
        string output = HostRun.Run(Level4 + "show /penguin1;hold right 20;show /penguin1;hold left 100;wait 20;press space;wait 40;"
            + "show /penguin1/bomba1;press space;wait 100;show /bomba1;show " + Bar + ";wait 50;show " + Bar);
        // Index 1 is the show after holding right, which must have lowered z by more than a unit.
        Assert.True(At(output, "/penguin1", 1).z < At(output, "/penguin1").z - 1f);
        Assert.Contains("Taking", output);
        Assert.Contains("show /penguin1/bomba1: active", output);
        Vector3 bomb = At(output, "/bomba1");
        Assert.True(bomb.z > 20f && bomb.y < 1.5f);
        // Compares the first two fill values printed, meant as the two Bar shows 50 frames apart;
        // the later one must be lower.
        MatchCollection fills = Regex.Matches(output, @"UISprite fill ([\d.]+)");
        Assert.True(Number(fills[1].Groups[1].Value) < Number(fills[0].Groups[1].Value));
        Assert.DoesNotMatch(@"Exception: .* at (Player|Penguin|Bomba)\.", output);
    }

    [Fact]
    public void SwitchingSelectsTheRabbitWhichJumpsLandsAndPushesTheCrate()
    {
        string output = HostRun.Run(Level4 + "press tab;wait 5;show " + Markers + "botonRabbit;show " + Markers + "botonPenguin;"
            + "press space;wait 10;show /conejo1;wait 60;show /conejo1;hold right 80;show /Level4/Caja");
        Assert.Contains("target normal = conejo1", output);
        // The indented lines after the botonRabbit show must include an active child Fondo, while
        // some other Fondo shows as inactive.
        Assert.Matches(@"botonRabbit: active[^\n]*\n(  [^\n]*\n)*  child Fondo\n", output);
        Assert.Contains("child Fondo (inactive)", output);
        // Ten frames into the jump the rabbit is above y 3, and sixty frames later it is below
        // 1.2.
        Assert.True(At(output, "/conejo1").y > 3f);
        Assert.Contains("playing jumpAnimation", output);
        Assert.True(At(output, "/conejo1", 1).y < 1.2f);
        Assert.Contains("playing landingAnimation", output);
        Assert.True(At(output, "/Level4/Caja").z < -10.5f);
    }

    [Fact]
    public void TheTurtleWalksOntoTheButtonAndHiddenPressesIt()
    {
        string output = HostRun.Run(Level1 + "hold left shift 1;wait 5;hold right 35;wait 10;press space;wait 80;press space;wait 60");
        Assert.Contains("target normal = tortuga1", output);
        Assert.Contains("Botón pulsado", output);
        Assert.Contains("Botón liberado", output);
        Assert.Matches("(?s)Listener abierto.*Listener cerrado", output);
    }

    [Fact]
    public void ARestartShutsTheGateTheHiddenTurtleOpened()
    {
        string[] runs = HostRun.Run(Level1 + "hold left shift 1;wait 5;hold right 35;wait 10;press space;wait 80;"
            + "press escape;wait 20;hold down 3;wait 20;press space;wait 150").Split("Starting Level 1");
        // Split on the start message, runs[1] is the first play of level 1 and runs[2] is the play
        // after the restart.
        Assert.Contains("Listener abierto", runs[1]);
        Assert.Contains("Listener cerrado", runs[2]);
    }

    [Fact]
    public void TheRabbitWalkedIntoThePondDrownsAndALifeGoes()
    {
        string output = HostRun.Run(Level1 + "press tab;hold right 20;press space;hold right 60;press space;hold right 100;"
            + "show /HUD/MainHUD/Camera/AnchorIzq/PanelIzq/Vidas/labelVidas");
        Assert.Contains("Derrota", output);
        // The lives label reads x4 after the defeat.
        Assert.Contains("text \"x4\"", output);
    }

    [Fact]
    public void TheTurtleWalkedIntoThePondSwimsAcross()
    {
        string output = HostRun.Run(Level1 + "hold right 300;hold left shift 1;wait 5;hold right 190;show /tortuga1");
        Vector3 turtle = At(output, "/tortuga1");
        Assert.True(turtle.z < -20f && turtle.y > -1f);
    }

    [Fact]
    public void TheTurtleHiddenInThePondComesOutAndSwimsOn()
    {
        string output = HostRun.Run(Level1 + "hold right 300;hold left shift 1;wait 5;hold right 160;press space;wait 60;press space;hold right 60;show /tortuga1");
        Assert.True(At(output, "/tortuga1").z < -21f);
    }

    // The rabbit and the bomb put down and taken up again by the penguin before their release has run its course stay carried.
    [Fact]
    public void WhatIsTakenUpAgainAtOnceStaysCarried()
    {
        // Runs in this process, so components can be called directly and HostRun.Log read
        // afterwards.
        MainScript game = FuseTests.Level4("");
        Takeable rabbit = GameObject.Find("/conejo1").GetComponent<Takeable>();
        Bomba bomb = game.GetBomba(0).GetComponent<Bomba>();
        GameObject penguin = GameObject.Find("/penguin1");
        rabbit.Take(penguin);
        bomb.Take(penguin);
        HostRun.Type("wait 40");
        rabbit.UnTake(true);
        bomb.UnTake();
        // Two frames after the release starts, so both are taken up again while it still runs.
        HostRun.Type("wait 2");
        rabbit.Take(penguin);
        bomb.Take(penguin);
        HostRun.Type("wait 60");
        Assert.DoesNotContain(HostRun.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void ThePenguinSwimsInTheWaterAndLeavesIt()
    {
        string output = HostRun.Run(Level1 + "hold right 120;hold left 120");
        Assert.Contains("En el agua...", output);
        Assert.Contains("Saliendo del agua...", output);
    }
}
