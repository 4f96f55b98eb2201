using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FuseTests : IDisposable
{
    const string Vidas = "/HUD/MainHUD/Camera/AnchorIzq/PanelIzq/Vidas/labelVidas";
    readonly List<string> log = new List<string>();

    public void Dispose()
    {
        Engine.Output = Console.WriteLine;
        Engine.Reset();
    }

    [Fact]
    public void AFuseBurntDownExplodesItsBombAndCostsALife()
    {
        string output = HostRun.Run(HostRun.ToLevel4 + ";show /Mecha1;wait 1800;show " + Vidas);
        Assert.Contains("  child Junta26", output);
        Assert.Contains("Derrota", output);
        Assert.Contains("text \"x4\"", output);
        Assert.Equal(2, output.Split("Starting Level 4").Length - 1);
    }

    // Level 4 in this process, its bomb's flame put out by water: it scores the share of fuse left as the HUD bar has it,
    // counts the bomb down and, being the last, wins the level.
    [Fact]
    public void WaterPutsTheFlameOutForItsShareOfFuseAndTheLastWins()
    {
        HostRun.Start(HostRun.NewDataPath());
        Engine.Output = log.Add;
        HostRun.Type(HostRun.ToLevel4 + ";wait 400");
        MainScript game = MainScript.Instance();
        float left = ((List<float>)typeof(IslaBombaScript).GetField("mechaList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game))[0];
        GameObject water = new GameObject("Agua", typeof(BoxCollider));
        water.layer = 4;
        water.collider.isTrigger = true;
        water.transform.position = GameObject.Find("/Llama(Clone)").transform.position;
        HostRun.Type("wait 1");
        Assert.True(left > 50f && left < 100f);
        Assert.InRange(game.GetPuntos(), (int)(left * 15f) - 2, (int)(left * 15f));
        Assert.Equal(0, game.bombasRestantes);
        Assert.True(game.GetBomba(0).GetComponent<Bomba>().IsApagada());
        HostRun.Type("wait 5");
        Assert.Contains(log, l => l.StartsWith("Victoria en"));
    }
}
