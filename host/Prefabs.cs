// The game's prefabs, which are not here: for each Resources.Load path the code asks for (and the templates the
// scenes' Pool holds), the object with the project's components and the children the code uses. Paths with no
// builder get the engine's blank placeholder.
using System;
using UnityEngine;

public static class Prefabs
{
    // The layers the characters' code names: water 4, ground 8, the turtle's shell 9, bombs 10, characters 11,
    // carried 14.
    const int Water = 4, Shell = 9, BombLayer = 10, CharacterLayer = 11, Carried = 14;
    const int Ground = 1 << Levels.GroundLayer, Bombs = 1 << BombLayer, Characters = 1 << CharacterLayer;

    public static void Register()
    {
        Engine.Prefabs["Characters/Penguin"] = Penguin;
        Engine.Prefabs["Characters/Rabbit"] = () => Rabbit("Torito", false);
        Engine.Prefabs["Characters/Eva"] = () => Rabbit("Eva", true);
        Engine.Prefabs["Characters/Turtle"] = Turtle;
        // The project's layer matrix: what a penguin carries does not push the penguin.
        Physics.IgnoreLayerCollision(CharacterLayer, Carried);
    }

    public static GameObject Part(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    static Transform Bone(GameObject parent, string name, float x, float y, float z)
    {
        Transform bone = Part(parent, name).transform;
        bone.localPosition = new Vector3(x, y, z);
        return bone;
    }

    // A character template as the pool keeps it: inert until the pool makes a copy live. The capsule stands
    // on the pivot (penguin, turtle) or round it (rabbit), as the ground probes of each script expect.
    static GameObject Character(string name, Type script, string mesh, string tag, float centerY, float height)
    {
        GameObject go = new GameObject(name, typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animation), typeof(AudioSource));
        go.tag = tag;
        go.collider.enabled = false;
        CapsuleCollider body = (CapsuleCollider)go.collider;
        body.center = new Vector3(0f, centerY, 0f);
        body.height = height;
        go.rigidbody.isKinematic = true;
        go.rigidbody.useGravity = false;
        go.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotation;
        Renderer skin = Part(go, mesh, typeof(SkinnedMeshRenderer)).renderer;
        skin.enabled = false;
        skin.sharedMaterials = new[] { new Material { name = "Piel" }, new Material { name = "Pelo" }, new Material { name = "Pelo2" } };
        GameObject select = Part(go, "SelectSphere", typeof(SphereCollider));
        select.collider.enabled = false;
        ((SphereCollider)select.collider).isTrigger = true;
        Scenes.Art(go.AddComponent(script));
        return go;
    }

    static GameObject Penguin()
    {
        GameObject go = Character("Penguin", typeof(Penguin), "PenguinMesh", "Player", 1f, 2f);
        Penguin penguin = go.GetComponent<Penguin>();
        penguin.mesh = go.transform.Find("PenguinMesh").gameObject;
        penguin.speed = 200f;
        penguin.layerMask = Ground | Bombs;
        penguin.takeLayerMask = Bombs | Characters;
        penguin.paredLayerMask = Ground;
        penguin.vertebra2 = Bone(go, "Vertebra2", 0f, 1.2f, 0f);
        penguin.manoLeft = Bone(go, "ManoLeft", -0.3f, 1.3f, 0f);
        penguin.manoRight = Bone(go, "ManoRight", 0.3f, 1.3f, 0f);
        penguin.pieLeft = Bone(go, "PieLeft", -0.2f, 0f, 0f);
        penguin.pieRight = Bone(go, "PieRight", 0.2f, 0f, 0f);
        penguin.ghit = new GameObject("Ghit");
        return go;
    }

    // Torito and Eva: Eva is the alternative rabbit (faster, with one jump in the air, no angry intro).
    static GameObject Rabbit(string name, bool alternativo)
    {
        GameObject go = Character(name, typeof(Rabbit), "RabbitMesh", "Player2", 0f, 2.8f);
        Rabbit rabbit = go.GetComponent<Rabbit>();
        rabbit.alternativo = alternativo;
        rabbit.speed = 200f;
        rabbit.layerMask = Ground | (1 << Shell) | Bombs | Characters;
        rabbit.empujarMask = Ground;
        rabbit.orejaIzq = Bone(go, "OrejaIzq", -0.2f, 1.3f, 0f);
        rabbit.orejaDer = Bone(go, "OrejaDer", 0.2f, 1.3f, 0f);
        rabbit.pieLeft = Bone(go, "PieLeft", -0.2f, -1.4f, 0f);
        rabbit.pieRight = Bone(go, "PieRight", 0.2f, -1.4f, 0f);
        rabbit.ghit = new GameObject("Ghit");
        Scenes.Art(go.AddComponent<Takeable>());
        return go;
    }

    // The turtle walks on its body capsule; hidden, on its shell; its head sticks out in front.
    static GameObject Turtle()
    {
        GameObject go = Character("Turtle", typeof(Turtle), "Tortuga", "Player3", 0.55f, 2f);
        CapsuleCollider body = (CapsuleCollider)go.collider;
        body.radius = 0.6f;
        body.direction = 2;
        GameObject cabeza = Part(go, "Cabeza", typeof(BoxCollider));
        cabeza.tag = "Player3";
        cabeza.transform.localPosition = new Vector3(0f, 0.8f, 1.1f);
        ((BoxCollider)cabeza.collider).size = new Vector3(0.5f, 0.5f, 0.5f);
        cabeza.collider.enabled = false;
        GameObject caparazon = Part(go, "Caparazon", typeof(CapsuleCollider));
        caparazon.tag = "Player3";
        caparazon.layer = Shell;
        CapsuleCollider shell = (CapsuleCollider)caparazon.collider;
        shell.center = new Vector3(0f, 0.6f, 0f);
        shell.radius = 0.65f;
        shell.height = 1.3f;
        shell.enabled = false;
        Turtle turtle = go.GetComponent<Turtle>();
        turtle.caparazon = caparazon.transform;
        turtle.speed = 200f;
        turtle.layerMask = Ground | Bombs;
        go.animation.clip = turtle.idleAnimation;
        Scenes.Art(go.AddComponent<Takeable>());
        return go;
    }

    // The HUD's character markers: which character each stands for, and the backing shown while it is selected.
    public static void Markers(CheckPlaying panel)
    {
        Mark(panel.botonPenguin, MarcadorPersonaje.TipoPersonaje.pingu1);
        Mark(panel.botonRabbit, MarcadorPersonaje.TipoPersonaje.conejo1);
        Mark(panel.botonEva, MarcadorPersonaje.TipoPersonaje.conejo2);
        Mark(panel.botonTurtle, MarcadorPersonaje.TipoPersonaje.tortuga1);
    }

    static void Mark(GameObject boton, MarcadorPersonaje.TipoPersonaje tipo)
    {
        MarcadorPersonaje marcador = boton.GetComponent<MarcadorPersonaje>();
        marcador.tipo = tipo;
        marcador.fondo = Part(boton, "Fondo");
        marcador.fondo.SetActive(false);
    }

    // Water past one end of the floor: a surface to swim on, and the trigger above it, deep enough to put out a flame carried in.
    static void Pond(GameObject level, float z)
    {
        Levels.Piece(level, "Agua", new Vector3(0f, -0.5f, z), new Vector3(10f, 1f, 10f)).layer = Water;
        GameObject agua = Levels.Piece(level, "AguaTrigger", new Vector3(0f, 4f, z), new Vector3(10f, 8f, 10f));
        agua.layer = Water;
        agua.collider.isTrigger = true;
        agua.AddComponent<Agua>();
    }

    // What a level holds for the characters, by level number: level 1 a button (a plate level with the floor)
    // before the turtle, which opens a gate between the rabbit and the sun, and, past the right end of the floor,
    // water (a surface to swim on and the trigger above it); level 4 a crate before the rabbit.
    public static void AddToLevel(GameObject level, int n)
    {
        if (n == 1)
        {
            GameObject boton = Levels.Piece(level, "Boton", new Vector3(0f, 0.02f, 0f), new Vector3(2f, 0.04f, 2.5f));
            boton.tag = "Button";
            GameObject reja = Levels.Piece(level, "Reja", new Vector3(0f, 4f, 9.1f), new Vector3(10f, 8f, 0.4f));
            boton.AddComponent<Button>().listener = reja.AddComponent<Listener>();
            Pond(level, -17.5f);
        }
        if (n != 1)
            Pond(level, 42.5f);
        if (n == 4)
        {
            GameObject caja = Levels.Piece(level, "Caja", new Vector3(0f, 0.75f, -9.5f), new Vector3(1.5f, 1.5f, 1.5f));
            caja.tag = "Caja";
            caja.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotation;
            caja.AddComponent<Caja>();
        }
    }
}
