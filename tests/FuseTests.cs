using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FuseTests
{
    const string Vidas = "/HUD/MainHUD/Camera/AnchorIzq/PanelIzq/Vidas/labelVidas";
    readonly List<string> log = HostRun.Log;

    // Level 4 started in this process, and then the commands.
    internal static MainScript Level4(string then)
    {
        HostRun.Start(HostRun.NewDataPath());
        HostRun.Type(HostRun.ToLevel4 + then);
        return MainScript.Instance();
    }

    [Fact]
    public void AFuseBurntDownExplodesItsBombAndCostsALife()
    {
        string output = HostRun.Run(HostRun.ToLevel4 + ";show " + Vidas + ";show /Mecha1;wait 1800;show " + Vidas);
        Assert.Contains("  child Junta26", output);
        Assert.Contains("Derrota", output);
        Assert.Contains("text \"x5\"", output.Substring(0, output.IndexOf("Derrota")));
        Assert.Contains("text \"x4\"", output);
        Assert.Equal(2, output.Split("Starting Level 4").Length - 1);
    }

    // A bomb's glance ramps its eyes up to full, holds them there and ramps them down again.
    [Fact]
    public void ABombsGlanceHoldsItsEyesAtFull()
    {
        SkinnedMeshRenderer eyes = Level4("").GetBomba(0).GetComponent<SkinnedMeshRenderer>();
        List<float> weights = new List<float>();
        for (int i = 0; i < 400; i++)
        {
            HostRun.Type("wait 1");
            weights.Add(Mathf.Max(eyes.GetBlendShapeWeight(3), eyes.GetBlendShapeWeight(4)));
        }
        Assert.Equal(100f, weights.Max());
        Assert.True(weights.FindAll(w => w == 100f).Count > 20);
    }

    // Level 5's spider drops to its lowest over something below out of its reach, and gives the drop up there.
    [Fact]
    public void ASpiderAtItsLowestWithNothingInReachGivesUpTheDrop()
    {
        HostRun.StartLevel(5);
        HostRun.Type("wait 300");
        Body(new Vector3(0f, -3f, 10f));
        Spider spider = GameObject.Find("/Spider1").GetComponent<Spider>();
        FieldInfo state = typeof(Spider).GetField("state", BindingFlags.Instance | BindingFlags.NonPublic);
        HostRun.Type("wait 100");
        List<string> states = new List<string>();
        for (int i = 0; i < 20; i++)
        {
            HostRun.Type("wait 1");
            states.Add(state.GetValue(spider).ToString());
        }
        Assert.Contains("Idle", states);
    }

    // Level 4 in this process, its bomb's flame put out by water: it scores the share of fuse left as the HUD bar has it,
    // counts the bomb down and, being the last, wins the level.
    [Fact]
    public void WaterPutsTheFlameOutForItsShareOfFuseAndTheLastWins()
    {
        MainScript game = Level4(";wait 400");
        float left = ((List<float>)typeof(IslaBombaScript).GetField("mechaList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game))[0];
        WaterAtTheFlame();
        HostRun.Type("wait 1");
        Assert.True(left > 50f && left < 100f);
        Assert.InRange(game.GetPuntos(), (int)(left * 15f) - 2, (int)(left * 15f));
        Assert.Equal(0, game.bombasRestantes);
        Assert.True(game.GetBomba(0).GetComponent<Bomba>().IsApagada());
        HostRun.Type("wait 5");
        Assert.Contains(log, l => l.StartsWith("Victoria en"));
    }

    // Level 4 in this process with a crusher put where its bomb is: the bomb explodes and a life goes.
    [Fact]
    public void TheCrusherExplodesABombInIt()
    {
        MainScript game = Level4("");
        Bombs.Crusher(game.GetGameLevel(), game.GetBomba(0).transform.position);
        HostRun.Type("wait 2");
        Assert.Contains("Collision con bomba", log);
        Assert.Contains("Derrota", log);
        Assert.False(game.GetBomba(0).activeSelf);
        Assert.Equal(4, game.vidas);
    }

    // A penguin crushed while facing a character it could pick up loses a life like the others.
    [Fact]
    public void APenguinCrushedFacingACharacterLosesALife()
    {
        MainScript game = Level4(";hold right 15");
        Bombs.Crusher(game.GetGameLevel(), GameObject.Find("/penguin1").transform.position);
        HostRun.Type("wait 2");
        Assert.Equal(4, game.vidas);
    }

    // Level 10's crusher comes down and goes up in turn: walking under it as it comes down costs a life, setting off as
    // it goes up gets the penguin through to the bomb and the pond.
    [Fact]
    public void Level10IsWonByTimingThePassUnderTheCrusher()
    {
        HostRun.StartLevel(10);
        HostRun.Type("wait 340;hold left 100;wait 300");
        Assert.Contains("Aplastar2", log);
        HostRun.Type("wait 118;hold left 100;wait 20;press space;wait 40;hold left 300");
        Assert.Contains(log, l => l.StartsWith("Victoria en"));
    }

    // Level 12's low pond is out of the bomb's reach until the barrel's water fills it: the rabbit on the watermelon turns
    // the gutter, partly before and partly after the penguin takes the spike out, and the risen pond puts the flame out.
    [Fact]
    public void Level12IsWonByTheBarrelsWaterRaisingTheLowPond()
    {
        HostRun.StartLevel(12);
        HostRun.Type(Level12Route);
        Assert.Contains(log, l => l.StartsWith("Agua rotando"));
        Assert.Contains(log, l => l.StartsWith("Victoria en"));
    }

    const string Level12Route = "wait 250;press tab;wait 5;press space;wait 80;hold right 100;press left shift;wait 5;hold right 150;"
        + "press space;wait 20;press tab;wait 5;hold right 250;wait 250";

    // A restart re-creates the characters after the reused level's watermelon, which still slows the rabbit on it.
    [Fact]
    public void Level12IsWonOnItsReload()
    {
        HostRun.StartLevel(12);
        HostRun.Type("wait 250;press escape;wait 20;hold down 3;wait 20;press space;wait 50;" + Level12Route);
        Assert.Equal(2, log.FindAll(l => l.StartsWith("Starting Level 12 ")).Count);
        Assert.Contains(log, l => l.StartsWith("Victoria en"));
    }

    // Level 22's pigeon guards its perch: it pushes back the penguin walking up, and the rabbit the penguin carries up and
    // throws flat at it makes it fly off and takes the sun it drops.
    [Fact]
    public void Level22sPigeonPushesThePenguinBackAndFliesOffFromTheThrownRabbitLeavingItsSun()
    {
        MainScript game = HostRun.StartLevel(22);
        HostRun.Type("wait 340;hold left 160;wait 60");
        Assert.InRange(GameObject.Find("/penguin1").transform.position.z, 10f, 20f);
        HostRun.Type("hold right 90;press space;wait 60;hold left 120;hold down 25;press space;wait 100");
        Assert.True(GameObject.Find("/Level22/Paloma").transform.position.y > 30f);
        Assert.Contains("Sol cogido", log);
        Assert.Equal(1, game.soles);
    }

    // Level 26's door and pads, set in the running level: one pad held does nothing, both held open the door and win.
    [Fact]
    public void TheDoorOpensWithBothPadsHeldAndWins()
    {
        MainScript game = Level4("");
        game.level = 26;
        Puerta door = Bombs.Door(game.GetGameLevel(), new Vector3(0f, 1f, -1f), new Vector3(0f, 1f, -3f), new Vector3(0f, 2f, -5f));
        Body(new Vector3(0f, 1f, -1f));
        HostRun.Type("wait 150");
        Assert.DoesNotContain(log, l => l.StartsWith("Victoria en"));
        Body(new Vector3(0f, 1f, -3f));
        HostRun.Type("wait 100");
        Assert.Equal(door.transform.position, GameObject.Find("/Explosive").transform.position);
        Assert.Contains(log, l => l.StartsWith("Victoria en"));
    }

    // Water (layer 4) where the fuse's flame is.
    internal static void WaterAtTheFlame()
    {
        GameObject water = new GameObject("Agua", typeof(BoxCollider));
        water.layer = 4;
        water.collider.isTrigger = true;
        water.transform.position = GameObject.Find("/Llama(Clone)").transform.position;
    }

    // Something of a character's (layer 11) standing still at that point.
    static void Body(Vector3 at)
    {
        GameObject go = new GameObject("Cuerpo", typeof(BoxCollider), typeof(Rigidbody));
        go.layer = 11;
        go.rigidbody.isKinematic = true;
        go.transform.position = at;
    }
}
