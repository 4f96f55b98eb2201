/*
 * Reads the log and audio sources to check the map music, the report sent when a run is quit, the
 * boss level's extinguish sound and the title's social button report.
 */
using UnityEngine;
using Xunit;

public class SoundAndReportTests
{
    [Fact]
    public void TheMapPlaysItsMusicAndQuittingTheRunReportsIt()
    {
        // Uses the pause menu's quit path from the map, confirmed with a second space, which makes
        // the run send its report.
        string output = HostRun.Run(HostRun.ToMap + ";show /Camera;press escape;wait 20;hold down 3;wait 30;hold down 3;wait 20;press space;wait 30;press space;wait 150");
        Assert.Contains("component AudioSource clip mapMusic volume 1 playing loop", output);
        Assert.Contains("InformeGA: event=Informe fullVersion=False", output);
        Assert.Contains("vidas=5 soles=0 puntos=0", output);
    }

    [Fact]
    public void PuttingOutTheBossLevelsFlamePlaysTheExtinguishEffectAtTheEffectsVolume()
    {
        HostRun.StartLevel(25);
        // An effects volume of 40 is set before the level plays, so the effect's source must end
        // at 40/100 = 0.4.
        Preferences.SetFXVolume(40);
        HostRun.Type("wait 500");
        FuseTests.WaterAtTheFlame();
        HostRun.Type("wait 1");
        AudioSource effects = GameObject.Find("/emptySonido").audio;
        Assert.Equal("extinguir", effects.clip.name);
        Assert.Equal(0.4f, effects.volume, 3);
    }

    [Fact]
    public void TheTitlesSocialButtonReportsItsClick()
    {
        string output = HostRun.Run("wait 100;click /HUD/MainHUD/Camera/Anchor/Panel/_panelMainScreen/Twitter");
        Assert.Contains("InformeGA: event=Twitter", output);
    }
}
