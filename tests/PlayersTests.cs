using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayersTests
{
    const string Panel = "/HUD/MainHUD/Camera/Anchor/Panel";
    const string ToPlayers = "wait 100;press space;wait 30;press space;wait 60;press space;wait 10";

    // With one pad plugged in, pad 2's action leaves the title as it is and pad 1's goes on to the menu.
    [Fact]
    public void AnUnpluggedPadGivesNothing()
    {
        string output = HostRun.Run("pads 1;wait 100;press joystick 2 button 0;wait 30;show " + Panel + "/mainScreen;press joystick 1 button 0;wait 30;show " + Panel + "/mainScreen");
        Assert.Matches("(?s)mainScreen: active.*mainScreen: inactive", output);
    }

    // On level 1 player 2's pad switch hands the rabbit back for the spare turtle; both switches in one frame change
    // both players' characters; each player moves only its own.
    [Fact]
    public void TwoPlayersSwitchAloneOrTogetherAndMoveOnlyTheirOwn()
    {
        const string Show = "show /penguin1;show /conejo1;show /tortuga1;";
        string output = HostRun.Run("pads 1;" + ToPlayers + ";press right;wait 5;press space;wait 250;press space;wait 350;press joystick 1 button 5;wait 5;"
            + Show + "hold joystick 1 right 30;" + Show + "press tab, joystick 1 button 5;wait 5;hold right 30;hold joystick 1 right 30;" + Show);
        float[] rabbit = Array.ConvertAll(new[] { 0, 1, 2 }, i => CharacterTests.At(output, "/conejo1", i).z);
        Assert.InRange(rabbit[1] - rabbit[0], -1f, 1f);
        Assert.True(CharacterTests.At(output, "/tortuga1", 1).z < CharacterTests.At(output, "/tortuga1").z - 2f);
        Assert.True(rabbit[2] < rabbit[1] - 2f);
        Assert.True(CharacterTests.At(output, "/penguin1", 2).z < CharacterTests.At(output, "/penguin1", 1).z - 1f);
        Assert.DoesNotContain("Exception", output);
    }

    // Each pad opens one more slot, and moving right never lands on a closed one; the last slot open plays with the keyboard for player 1 while pads are fewer
    // than players. The devices are told apart by their pause buttons.
    [Theory]
    [InlineData(0, 1, "escape")]
    [InlineData(1, 2, "escape", "joystick 1 button 7")]
    [InlineData(2, 3, "escape", "joystick 1 button 7", "joystick 2 button 7")]
    public void PadsOpenTheSlotsAndGiveTheDevices(int pads, int players, params string[] pauses)
    {
        HostRun.Start(HostRun.NewDataPath());
        HostRun.Type("pads " + pads + ";" + ToPlayers);
        for (int slot = 1; slot <= 3; slot++)
            Assert.Equal(slot <= players, GameObject.Find(Panel + "/playerNum" + slot).GetComponent<UIButton>().isEnabled);
        HostRun.Type(string.Concat(Enumerable.Repeat("press right;wait 5;", Math.Max(players - 1, 1))) + "press space;wait 80");
        Assert.Equal(players, MainScript.Instance().numeroJugadores);
        for (int player = 1; player <= players; player++)
        {
            Input.SetKey(pauses[player - 1], true);
            Assert.True(IBInput.Instance().GetPause(player));
            Input.SetKey(pauses[player - 1], false);
        }
    }
}
