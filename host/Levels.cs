// The level prefabs (Resources "Levels/LevelN") and the suns, in their plainest working form. A level is authored
// lying down, as LevelLoader stands it up with a -90 degree turn about x: its local (x, y, z) becomes the world's
// (x, z, -y). Each has its GroundScript, a floor on the ground layer and the marker of its sun.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Levels
{
    public const int GroundLayer = 8;

    public static void Register()
    {
        for (int n = 1; n <= 28; n++)
        {
            int level = n;
            Engine.Prefabs["Levels/Level" + n] = () => Level(level);
        }
        // The level camera's intro clips ("Level4") last five seconds; other clips one.
        Engine.AnimationLength = (animation, clip) => clip.StartsWith("Level") ? 5f : 1f;
        Engine.Prefabs["Prefabs/Victoria"] = Victory;
        Engine.Prefabs["Prefabs/Gracias"] = Thanks;
        Engine.Prefabs["Prefabs/Sol"] = () => Sun("Sol", Vector3.zero);
        Engine.Prefabs["Prefabs/SolCogido"] = () => Sun("SolCogido", Vector3.zero);
        // The map's sun floats over the stone, where only the rabbit's hop reaches it.
        Engine.Prefabs["Prefabs/SolMapa"] = () => Sun("SolMapa", new Vector3(7.5f, 2.2f, 0f));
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
        // Zoomed out, the camera stands back far enough to see the whole level.
        ground.zoomCameraPos = new Vector3(-45f, 7f, 12.5f);
        Piece(level, "Suelo", new Vector3(0f, -0.5f, 12.5f), new Vector3(10f, 1f, 50f));
        Place(level, "Sol", new Vector3(0f, 1f, 10f));
        if (n == 1) Cutscene(level);
        Prefabs.AddToLevel(level, n);
        Bombs.AddToLevel(level, n);
        return level;
    }

    // Level 1 opens with a short timed scene: a sound, then the characters walk to the right for a second.
    static void Cutscene(GameObject level)
    {
        ControlPersonajes control = Place(level, "ControlPersonajes", Vector3.zero, typeof(AudioSource)).AddComponent<ControlPersonajes>();
        Scenes.Art(control);
        control.listaAcciones = new List<ControlPersonajes.Accion> { ControlPersonajes.Accion.Sonido, ControlPersonajes.Accion.AndarRight };
        control.listaInicios = new List<float> { 0.5f, 2f };
        control.listaFinales = new List<float> { 0.6f, 3f };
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
