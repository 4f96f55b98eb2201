// The start: plays the engine's part for the game's scripts. It loads the boot scene Loader2, builds the scenes
// and prefabs the code asks for (Scenes.cs, Prefabs.cs), runs frames and reads typed commands, one a line:
//   wait N          run N frames
//   hold KEY N      keep KEY down for N frames (keys and pad buttons as src/ProjectSettings/InputManager.txt names them;
//                   several at once separated by commas)
//   press KEY       KEY down for one frame, then up for one
//   pads N          N game pads plugged in
//   show PATH       the stand-in for the screen: whether that object is active, where it is, its children and components
//   click PATH      a mouse click on that button (press, release, click), as NGUI gives it to an active collider
//   quit            end the run
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Run(Console.In);
        return 0;
    }

    public static void Run(TextReader input)
    {
        Boot();
        Commands(input);
    }

    public static void Boot()
    {
        Scenes.Register();
        Prefabs.Register();
        Levels.Register();
        Bombs.Register();
        Application.LoadLevel("Loader2");
        Engine.Frame();
    }

    public static void Commands(TextReader input)
    {
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            string rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "wait":
                    Frames(int.Parse(rest));
                    break;
                case "hold":
                    string key = string.Join(" ", words.Skip(1).Take(words.Length - 2));
                    Keys(key, true);
                    Frames(int.Parse(words[words.Length - 1]));
                    Keys(key, false);
                    break;
                case "press":
                    Keys(rest, true);
                    Frames(1);
                    Keys(rest, false);
                    Frames(1);
                    break;
                case "pads":
                    Input.SetJoysticks(int.Parse(rest));
                    break;
                case "show":
                    Show(rest);
                    break;
                case "click":
                    Click(rest);
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("? " + line.Trim() + " (wait N, hold KEY N, press KEY, pads N, show PATH, click PATH, quit)");
                    break;
            }
        }
    }

    static void Keys(string keys, bool down)
    {
        foreach (string key in keys.Split(',')) Input.SetKey(key.Trim(), down);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Frame();
    }

    static GameObject Find(string path)
    {
        return Engine.SceneObjects().FirstOrDefault(g => Path(g) == path || Path(g) == "/" + path);
    }

    // The pointer finds only an active object with an enabled collider; that gets the press, then the release and the click.
    static void Click(string path)
    {
        GameObject go = Find(path);
        if (go == null || !go.activeInHierarchy || go.collider == null || !go.collider.enabled)
        {
            Console.WriteLine("click " + path + ": nothing to click");
            return;
        }
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Frames(1);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Frames(1);
    }

    static void Show(string path)
    {
        GameObject go = Find(path);
        if (go == null)
        {
            Console.WriteLine("show " + path + ": none");
            return;
        }
        Transform t = go.transform;
        Console.WriteLine("show " + path + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at " + t.position + " rotation " + t.eulerAngles);
        foreach (Component c in go.GetComponents(typeof(Component)))
            if (!(c is Transform)) Console.WriteLine("  component " + c.GetType().Name + Describe(c));
        foreach (Transform child in t)
            Console.WriteLine("  child " + child.name + (child.gameObject.activeSelf ? "" : " (inactive)"));
    }

    static string Describe(Component c)
    {
        AudioSource audio = c as AudioSource;
        if (audio != null) return " clip " + (audio.clip == null ? "none" : audio.clip.name) + " volume " + audio.volume + (audio.isPlaying ? " playing" : " stopped") + (audio.loop ? " loop" : "");
        Animation animation = c as Animation;
        if (animation != null)
            foreach (AnimationState state in animation)
                if (animation.IsPlaying(state.name)) return " playing " + state.name;
        Texto label = c as Texto;
        if (label != null) return " text \"" + label.text + "\"";
        UIButton button = c as UIButton;
        if (button != null && (button.hovered || !button.isEnabled)) return button.hovered ? " (highlighted)" : " (disabled)";
        UISlider slider = c as UISlider;
        if (slider != null) return " value " + slider.sliderValue;
        UICheckbox checkbox = c as UICheckbox;
        if (checkbox != null) return checkbox.isChecked ? " checked" : " unchecked";
        UISprite sprite = c as UISprite;
        if (sprite != null) return " fill " + sprite.fillAmount;
        Light light = c as Light;
        if (light != null) return " intensity " + light.intensity;
        Renderer shown = c as Renderer;
        Texture texture = shown == null || shown.sharedMaterial == null ? null : shown.sharedMaterial.mainTexture;
        if (shown != null) return (shown.enabled ? "" : " (hidden)") + (texture == null ? "" : " texture " + texture.name);
        Behaviour b = c as Behaviour;
        return b != null && !b.enabled ? " (disabled)" : "";
    }

    static string Path(GameObject go)
    {
        return go.transform.parent == null ? "/" + go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }
}
