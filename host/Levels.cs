// The level prefabs (Resources "Levels/LevelN") and the suns, in their plainest working form. A level is authored
// lying down, as LevelLoader stands it up with a -90 degree turn about x: its local (x, y, z) becomes the world's
// (x, z, -y). Each has its GroundScript, a floor on the ground layer and the marker of its sun, but level 22, whose sun
// its pigeon holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Levels
{
    public const int GroundLayer = 8;
    static readonly Vector3 ZoomedOut = new Vector3(-45f, 7f, 12.5f);

    public static void Register()
    {
        for (int n = 1; n <= 28; n++)
        {
            int level = n;
            Engine.Prefabs["Levels/Level" + n] = () => Level(level);
        }
        Engine.Clips = Clip;
        Engine.Prefabs["Prefabs/Victoria"] = Victory;
        Engine.Prefabs["Prefabs/Gracias"] = Thanks;
        Engine.Prefabs["Prefabs/Sol"] = () => Sun("Sol", Vector3.zero);
        Engine.Prefabs["Prefabs/SolCogido"] = () => Sun("SolCogido", Vector3.zero);
        // The map's sun floats over the stone, where only the rabbit's hop reaches it.
        Engine.Prefabs["Prefabs/SolMapa"] = () => Sun("SolMapa", new Vector3(7.5f, 2.2f, 0f));
        // The watermelon damps the rabbit after the rabbit's own FixedUpdate has set its walking speed.
        Engine.ExecutionOrder[typeof(Sandia)] = 1;
    }

    // The clips of the scenes' animations, a second long but for the level camera's intros ("Level4"), which fly in
    // for five seconds from the zoomed-out view to the camera's start: beside the level where its file puts it, looking
    // across it along x. The penguin's scare (fearAnimation) ends in StopSusto, as the scene's animation event.
    static AnimationClip Clip(string name)
    {
        AnimationClip clip = new AnimationClip { name = name };
        if (name == "fearAnimation") clip.AddEvent(new AnimationEvent { functionName = "StopSusto", time = clip.length });
        if (!name.StartsWith("Level")) return clip;
        clip.length = 5f;
        Vector3 at = Position(int.Parse(name.Substring(5)));
        Vector3 from = at + ZoomedOut, to = at + new Vector3(-20f, 5f, 10f);
        Quaternion look = Quaternion.LookRotation(Vector3.right);
        float[] rotation = { look.x, look.y, look.z, look.w };
        for (int i = 0; i < 4; i++)
        {
            if (i < 3) clip.SetCurve("", typeof(Transform), "localPosition." + "xyz"[i], AnimationCurve.Linear(0f, from[i], 5f, to[i]));
            clip.SetCurve("", typeof(Transform), "localRotation." + "xyzw"[i], AnimationCurve.Linear(0f, rotation[i], 5f, rotation[i]));
        }
        return clip;
    }

    // Where the level file puts the level.
    static Vector3 Position(int n)
    {
        string[] args = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "level" + n + ".txt"))[1].Split(',');
        return new Vector3(float.Parse(args[1], CultureInfo.InvariantCulture), float.Parse(args[2], CultureInfo.InvariantCulture),
            float.Parse(args[3], CultureInfo.InvariantCulture));
    }

    // A child of the stood-up level at a world position.
    public static GameObject Place(GameObject level, string name, Vector3 world, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.parent = level.transform;
        go.transform.localPosition = new Vector3(world.x, -world.z, world.y);
        return go;
    }

    // A child placed and sized in world terms of the stood-up level.
    public static GameObject Piece(GameObject level, string name, Vector3 worldCenter, Vector3 worldSize)
    {
        GameObject go = Place(level, name, worldCenter, typeof(BoxCollider));
        ((BoxCollider)go.collider).size = new Vector3(worldSize.x, worldSize.z, worldSize.y);
        go.layer = GroundLayer;
        return go;
    }

    static GameObject Level(int n)
    {
        GameObject level = new GameObject("Level" + n, typeof(AudioSource), typeof(MeshRenderer));
        level.layer = GroundLayer;
        level.renderer.sharedMaterials = new[] { new Material { name = "Isla" }, new Material { name = "HOLE" }, new Material { name = "HOLE2" } };
        GroundScript ground = level.AddComponent<GroundScript>();
        Scenes.Art(ground);
        // CheckHoles swaps the level's first material named with HOLE for the hole material of the time of day.
        foreach (var f in typeof(GroundScript).GetFields())
            if (f.FieldType == typeof(Material)) ((Material)f.GetValue(ground)).name = f.Name.Replace("hole", "HOLE");
        // Zoomed out, the camera stands back far enough to see the whole level.
        ground.zoomCameraPos = Position(n) + ZoomedOut;
        Piece(level, "Suelo", new Vector3(0f, -0.5f, 12.5f), new Vector3(10f, 1f, 50f));
        if (n != 22) Place(level, "Sol", new Vector3(0f, 1f, 10f));
        if (n == 1) Cutscene(level);
        Prefabs.AddToLevel(level, n);
        Bombs.AddToLevel(level, n);
        return level;
    }

    // Level 1 opens with a timed scene that uses each action once, in their order at these seconds: during the intro
    // a sound, a camera's clip, the camera on, the rabbit's aura of suns, the clip again, the three scares, the
    // rabbit's anger and the carrot gone; after go the rabbit, if selected, walks right and stops, which ends the
    // aura, and later the selected character takes a few steps right.
    static void Cutscene(GameObject level)
    {
        ControlPersonajes control = Place(level, "ControlPersonajes", Vector3.zero, typeof(AudioSource)).AddComponent<ControlPersonajes>();
        Scenes.Art(control);
        GameObject camara = Place(level, "Camara1", new Vector3(-30f, 10f, 20f), typeof(Camera), typeof(Animation));
        camara.animation.clip = new AnimationClip { name = "Camara1" };
        camara.SetActive(false);
        control.listaCamaras = new List<GameObject> { camara };
        control.aura = Place(level, "Aura", Vector3.zero, typeof(ParticleSystem), typeof(AudioSource));
        Prefabs.Part(control.aura, "SolesMagia", typeof(Animation), typeof(AudioSource)).animation.clip = new AnimationClip { name = "SolesMagia" };
        control.aura.SetActive(false);
        control.zana = Place(level, "Zana", new Vector3(0f, 0.5f, 12f));
        control.listaAcciones = new List<ControlPersonajes.Accion>((ControlPersonajes.Accion[])Enum.GetValues(typeof(ControlPersonajes.Accion)));
        control.listaInicios = new List<float> { 6.6f, 15f, 1.5f, 1f, 2f, 3f, 4.5f, 8f, 3.8f, 3.5f, 0.5f, 2.5f, 4.8f, 8.04f };
        control.listaFinales = control.listaInicios.ConvertAll(t => t + 0.1f);
    }

    // The sign after a level is won, with its three stars.
    static GameObject Victory()
    {
        GameObject go = new GameObject("Victoria");
        PanelPuntos panel = go.AddComponent<PanelPuntos>();
        Scenes.Art(panel);
        panel.estrella1 = Prefabs.Part(go, "Estrella1", typeof(Animation));
        panel.estrella2 = Prefabs.Part(go, "Estrella2", typeof(Animation));
        panel.estrella3 = Prefabs.Part(go, "Estrella3", typeof(Animation));
        go.AddComponent<Estrellas>();
        return go;
    }

    // The thank-you sign after level 25, the demo's last: the victory sign under its own name.
    static GameObject Thanks()
    {
        GameObject go = Victory();
        go.name = "Gracias";
        return go;
    }

    static GameObject Sun(string name, Vector3 position)
    {
        GameObject sol = new GameObject(name, typeof(SphereCollider), typeof(Sol));
        ((SphereCollider)sol.collider).isTrigger = true;
        sol.transform.position = position;
        Prefabs.Part(sol, "Luz", typeof(Light));
        Prefabs.Part(sol, "Circle");
        return sol;
    }
}
