/*
 * Works with saved games in numbered slots, each test on its own new data directory. SaveSlot1
 * fills the game state and saves slot 1. Load and Run drive SavingSystem coroutines by stepping
 * frames by hand, and the menu tests type key scripts through the profile screen. Results are
 * checked through loaded saves, button states, the log and profile files on disk.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ProfileTests
{
    const string Panel = "/HUD/MainHUD/Camera/Anchor/Panel";
    const string ToProfiles = "wait 100;press space;wait 30;press space;wait 60";
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets a fresh directory.
    /// </summary>
    readonly string data = HostRun.NewDataPath();

    // Starts the game here and saves in slot 1 a game on level 7 with 3 lives, 20 suns and 10 levels done (6%).
    void SaveSlot1()
    {
        HostRun.Start(data);
        HostRun.Type("wait 150");
        MainScript game = MainScript.Instance();
        game.vidas = 3;
        game.level = 7;
        game.dayIndex = 2;
        game.solCogido = Enumerable.Repeat(true, 20).ToList();
        // Eleven entries with the first at 0, so 10 levels count as done.
        game.misRecords = new List<int> { 0, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100 };
        SavingSystem.Instance().SavePartida(1);
    }

    static SavingSystem.Partida Load(int slot)
    {
        // The loaded game is read only after Run has stepped the load coroutine.
        Run(SavingSystem.Instance().LoadPartida(slot));
        return SavingSystem.Instance().GetPartida();
    }

    static void Run(IEnumerator routine)
    {
        SavingSystem.Instance().StartCoroutine(routine);
        // The coroutine gets 20 frames to finish. One needing more would leave its result unread.
        for (int i = 0; i < 20; i++) Engine.Frame();
    }

    [Fact]
    public void ASavedGameLoadsBack()
    {
        SaveSlot1();
        SavingSystem.Partida p = Load(1);
        // Ten of the eleven records are above 0, and all 20 sun flags are true.
        Assert.Equal((3, 2, 7, 20, 10), (p.vidas, p.dayIndex, p.level, p.soles.Count(s => s), p.misRecords.Count(r => r > 0)));
        Assert.Equal(MainScript.Instance().version, p.version);
        Assert.Equal(SavingSystem.Instance().mapa.Casillas.Select(c => c.activa), p.casillasActivadas);
    }

    [Fact]
    public void DeleteAndCopyAreGreyedOutWithNoSavedGame()
    {
        HostRun.Start(data);
        HostRun.Type(ToProfiles);
        // A fresh directory holds no saved game, so both buttons are disabled.
        Assert.False(GameObject.Find(Panel + "/deleteButton").GetComponent<UIButton>().isEnabled);
        Assert.False(GameObject.Find(Panel + "/copyButton").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void CopyingOntoAUsedSlotAsksFirst()
    {
        SaveSlot1();
        // Slot 2 gets a copy with 3 lives. Slot 1 is then resaved with 1 life, so the two differ.
        Run(SavingSystem.Instance().Copy(1, 2));
        MainScript.Instance().vidas = 1;
        SavingSystem.Instance().SavePartida(1);
        HostRun.Type("wait 60;press space;wait 30;press space;wait 60;press down;wait 5;press right;wait 5;press right;wait 5;press space;wait 10;press space;wait 10;press space;wait 10");
        // Copying onto the used slot 2 waits at the overwrite question, and slot 2 still holds 3
        // lives.
        Assert.Equal(MainMenu.ConfirmarSobreescribir, MainScript.Instance().mainMenu);
        Assert.Equal(3, Load(2).vidas);
        HostRun.Type("press space;wait 60");
        // After the confirming press, slot 2 holds slot 1's newer save with 1 life.
        Assert.Equal(1, Load(2).vidas);
    }

    [Fact]
    public void TheActionKeyPressesDeleteAsTheSlotsDo()
    {
        SaveSlot1();
        HostRun.Type("wait 60;press space;wait 30;press space;wait 60;press down;wait 5;press right;wait 5;hold space 3");
        // The cast to GameLogic reaches deleteButton. Holding the action key for three frames must
        // leave that button pressed.
        Assert.True(((GameLogic)MainScript.Instance()).deleteButton.GetComponent<UIButton>().pressed);
    }

    [Fact]
    public void ASavedProfileShowsCopiesAndIsDeletedAfterYes()
    {
        SaveSlot1();
        // Resets the engine so HostRun.Run boots again on the data just saved.
        Engine.Reset();
        string copy = "press down;wait 5;press right;wait 5;press right;wait 5;press space;wait 10;press space;wait 10;press space;wait 80";
        string delete = "press down;wait 5;press right;wait 5;press space;wait 10;press right;wait 10;press space;wait 10;show " + Panel + "/seguroPartida;press space;wait 80";
        string output = HostRun.Run(ToProfiles + ";show " + Panel + "/profile1/percentLabel;" + copy + ";show " + Panel + "/profile2/percentLabel;"
            + delete + ";show " + Panel + "/profile2/newLabel", data);
        // "." does not match a newline, so the Texto line must come straight after that show line.
        Assert.Matches("profile1/percentLabel: active.*\n  component Texto text \"6%\"", output);
        Assert.Contains("Partida 1 copiada en casilla 2", output);
        Assert.Matches("profile2/percentLabel: active.*\n  component Texto text \"6%\"", output);
        Assert.Matches("seguroPartida: active.*\n  component Texto text \"Delete this game\\?\"", output);
        Assert.Matches("profile2/newLabel: active", output);
        Assert.True(File.Exists(Path.Combine(data, "profile1.ibg")));
        // After the yes press, only slot 2's file is gone and slot 1's remains.
        Assert.False(File.Exists(Path.Combine(data, "profile2.ibg")));
    }
}
