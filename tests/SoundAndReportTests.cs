using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SoundAndReportTests
{
    [Fact]
    public void TheMapPlaysItsMusicAndQuittingTheRunReportsIt()
    {
        string output = HostRun.Run(HostRun.ToMap + ";show /Camera;press escape;wait 20;hold down 3;wait 30;hold down 3;wait 20;press space;wait 30;press space;wait 150");
        Assert.Contains("component AudioSource clip mapMusic volume 1 playing loop", output);
        Assert.Contains("InformeGA: event=Informe fullVersion=False", output);
        Assert.Contains("vidas=5 soles=0 puntos=0", output);
    }

    [Fact]
    public void ALevelPlaysTheMusicItsFileNames()
    {
        HostRun.Start(HostRun.NewDataPath());
        HostRun.Type(HostRun.ToMap + ";hold right 3;wait 100;press space;wait 100");
        AudioSource music = MainScript.Instance().audio;
        Assert.Equal("selvaMusic", music.clip.name);
        LevelLoader.Instance().InitLevel(8);
        Assert.Equal("selvaMusicNight", music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void PuttingOutTheBossLevelsFlamePlaysTheExtinguishEffectAtTheEffectsVolume()
    {
        HostRun.Start(HostRun.NewDataPath());
        HostRun.Type(HostRun.ToMap);
        Preferences.SetFXVolume(40);
        MainScript.Instance().SetLevels(new List<int> { 25 });
        MainScript.Instance().PlayFromMap(false);
        HostRun.Type("wait 500");
        GameObject water = new GameObject("Agua", typeof(BoxCollider));
        water.layer = 4;
        water.collider.isTrigger = true;
        water.transform.position = GameObject.Find("/Llama(Clone)").transform.position;
        HostRun.Type("wait 1");
        AudioSource effects = GameObject.Find("/emptySonido").audio;
        Assert.Equal("extinguir", effects.clip.name);
        Assert.Equal(0.4f, effects.volume, 3);
    }

    [Fact]
    public void TheReportAfterAWonLevelCarriesItsPointsAndSun()
    {
        const string Quit = ";press escape;wait 20;hold down 3;wait 30;hold down 3;wait 20;press space;wait 30;press space;wait 150";
        string output = HostRun.Run(HostRun.ToLevel4 + ";hold left 100;wait 20;press space;wait 40;hold left 250;wait 500" + Quit + Quit);
        Assert.Matches(@"InformeGA: event=Informe .*puntos=1\d{3} .*puntosByLevel=0,0,0,0,1\d{3},.*solesByLevel=False,False,False,False,True,", output);
    }

    [Fact]
    public void TheTitlesSocialButtonsReportTheirClicks()
    {
        const string Click = ";click /HUD/MainHUD/Camera/Anchor/Panel/_panelMainScreen/";
        string output = HostRun.Run("wait 100" + Click + "Greenlight" + Click + "Twitter" + Click + "Facebook");
        Assert.Contains("InformeGA: event=Greenlight", output);
        Assert.Contains("InformeGA: event=Twitter", output);
        Assert.Contains("InformeGA: event=Facebook", output);
    }
}
