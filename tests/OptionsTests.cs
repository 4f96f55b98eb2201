/*
 * Options menu scripts are built from the key steps below and run against a fresh data directory.
 * Results are read back from PlayerPrefs.txt and the run's log, so one run stores choices and a
 * later run on the same directory shows whether they were kept.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class OptionsTests
{
    // The title's options button, then from the language (the first stop): a list opens with a press and moves with
    // up and down; sliders move with left and right.
    const string Open = "wait 100;press space;wait 30;hold down 3;wait 40;press space;wait 30;";
    const string Language = "press space;wait 5;press down;wait 5;press space;wait 5;";
    const string MusicDown = "press up;wait 5;press up;wait 5;press left;wait 5;";
    const string Quality = "press up;wait 5;press space;wait 5;press down;wait 5;press space;wait 5;";
    const string Down = "press down;wait 5;";
    const string Left = "press left;wait 5;";
    const string Play = "show /HUD/MainHUD/Camera/Anchor/Panel/demoRapida/Label;";

    /// <summary>
    /// Reads the whole stored preferences file from the given data directory. The tests compare it
    /// as text.
    /// </summary>
    static string Prefs(string data) { return File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")); }

    [Fact]
    public void AplicarKeepsTheChoicesForTheNextRunAndCancelLeavesThem()
    {
        string data = HostRun.NewDataPath();
        // Starting from the defaults (music 100, quality 4), one left gives music 90 and one step
        // down the quality list gives 5. Four downs reach the button that applies and keeps them.
        Assert.Contains("text \"Jouer\"", HostRun.Run(Open + Language + MusicDown + Quality + Down + Down + Down + Down + "press space;wait 30;" + Play, data));
        string stored = Prefs(data);
        Assert.Contains("Language=s:fr", stored);
        Assert.Contains("QualityLevel=f:5", stored);
        Assert.Contains("MusicVolume=f:90", stored);
        // The second run lowers the music a step while previewing, then leaves with the button
        // after three downs and three lefts. The stored file must then match the first run's
        // exactly.
        string output = HostRun.Run(Open + Play + "show /Options/Panel1/CameraFront/Anchor/languageGO/Label;" + MusicDown + "show /Camera;"
            + Down + Down + Down + Left + Left + Left + "press space;wait 30;show /Camera", data);
        Assert.Contains("Calidad = Fantastic", output);
        // The newline ends the match, so the effect must show as enabled; a "(disabled)" suffix on
        // that line would fail the test.
        Assert.Contains("component DepthOfFieldScatter" + Environment.NewLine, output);
        Assert.Contains("text \"français\"", output);
        Assert.Contains("text \"Jouer\"", output);
        // 0.8 is the previewed volume, one step below the stored 90.
        Assert.Contains("volume 0.8 playing", output);
        // LastIndexOf finds the audio line of the final camera show, taken after leaving the menu.
        // It is back at 0.9.
        Assert.StartsWith("volume 0.9 playing", output.Substring(output.LastIndexOf("volume ")));
        Assert.Equal(stored, Prefs(data));
    }

    // Down and right held together move the selection one element down, as down alone does.
    [Fact]
    public void ADiagonalHeldMovesTheSelectionOneStep()
    {
        HostRun.Start(HostRun.NewDataPath());
        // Four up presses put the selection on the element kept here as top.
        HostRun.Type(Open + "press up;wait 5;press up;wait 5;press up;wait 5;press up;wait 5");
        // The selected element is a private field, so it is read through reflection.
        FieldInfo selected = typeof(Options).GetField("selectedElement", BindingFlags.Instance | BindingFlags.NonPublic);
        GameObject top = (GameObject)selected.GetValue(Options.Instance());
        // Down and right are held for 15 frames. The selection must still be exactly one element
        // below top, the one named by its elementoAbajo.
        HostRun.Type("hold down, right 15");
        Assert.Equal(top.GetComponent<MenuElement>().elementoAbajo, selected.GetValue(Options.Instance()));
    }

    [Fact]
    public void AFirstRunStoresTheDefaultsAndLeavesTheEffectsOff()
    {
        string data = HostRun.NewDataPath();
        // On a first run the depth of field effect is present but disabled.
        Assert.Contains("component DepthOfFieldScatter (disabled)", HostRun.Run("wait 100;show /Camera", data));
        // The file is trimmed and its lines joined with spaces, so this checks all seven stored
        // defaults and their order.
        Assert.Equal("FullScreen=i:1 VSync=i:1 Resolution=s:1920x1080 QualityLevel=f:4 MusicVolume=f:100 FXVolume=f:100 Language=s:en",
            Prefs(data).Trim().Replace("\n", " "));
    }

    [Fact]
    public void AFirstRunTakesTheMachinesLanguage()
    {
        string data = HostRun.NewDataPath();
        // The third argument gives the run a French locale, so with no stored language the title
        // reads Jouer and fr is stored.
        Assert.Contains("text \"Jouer\"", HostRun.Run("wait 100;press space;wait 30;" + Play, data, "fr_FR.UTF-8"));
        Assert.Contains("Language=s:fr", Prefs(data));
    }

    [Fact]
    public void AnUnreadableResolutionResetsEveryPreference()
    {
        string data = HostRun.NewDataPath();
        // The resolution value "big" cannot be parsed.
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "FullScreen=i:0\nVSync=i:0\nResolution=s:big\nMusicVolume=f:50\n");
        string output = HostRun.Run("wait 1", data);
        Assert.Contains("Problema al parsear la resolución almacenada en preferencias", output);
        // After the parse error, FullScreen and MusicVolume are back at their defaults of 1 and
        // 100, not the stored 0 and 50.
        Assert.Contains("FullScreen=i:1", Prefs(data));
        Assert.Contains("MusicVolume=f:100", Prefs(data));
    }
}
