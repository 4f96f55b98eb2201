// The game's prefabs, which are not here: for each Resources.Load path the code asks for (and the templates the
// scenes' Pool holds), the object with the project's components and the children the code uses. Paths with no
// builder get the engine's blank placeholder.
using System;
using UnityEngine;

public static class Prefabs
{
    public static void Register()
    {
        Engine.Prefabs["Characters/Penguin"] = Penguin;
        Engine.Prefabs["Characters/Rabbit"] = () => Rabbit("Torito");
        Engine.Prefabs["Characters/Eva"] = () => Rabbit("Eva");
        Engine.Prefabs["Characters/Turtle"] = Turtle;
    }

    public static GameObject Part(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    // A character template as the pool keeps it: inert until the pool makes a copy live.
    static GameObject Character(string name, Type script, string mesh)
    {
        GameObject go = new GameObject(name, typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animation), typeof(AudioSource));
        go.collider.enabled = false;
        go.rigidbody.isKinematic = true;
        go.rigidbody.useGravity = false;
        go.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotation;
        Renderer body = Part(go, mesh, typeof(SkinnedMeshRenderer)).renderer;
        body.enabled = false;
        body.sharedMaterials = new[] { new Material { name = "Piel" }, new Material { name = "Pelo" }, new Material { name = "Pelo2" } };
        GameObject select = Part(go, "SelectSphere", typeof(SphereCollider));
        select.collider.enabled = false;
        ((SphereCollider)select.collider).isTrigger = true;
        Scenes.Art(go.AddComponent(script));
        return go;
    }

    static GameObject Penguin()
    {
        GameObject go = Character("Penguin", typeof(Penguin), "PenguinMesh");
        go.GetComponent<Penguin>().mesh = go.transform.Find("PenguinMesh").gameObject;
        return go;
    }

    static GameObject Rabbit(string name)
    {
        GameObject go = Character(name, typeof(Rabbit), "RabbitMesh");
        Scenes.Art(go.AddComponent<Takeable>());
        return go;
    }

    static GameObject Turtle()
    {
        GameObject go = Character("Turtle", typeof(Turtle), "Tortuga");
        Part(go, "Cabeza", typeof(BoxCollider)).collider.enabled = false;
        return go;
    }

    // What a level holds for the characters (water, crates, buttons), by level number.
    public static void AddToLevel(GameObject level, int n)
    {
    }
}
