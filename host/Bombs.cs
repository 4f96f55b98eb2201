// The bombs and what burns them: the bomb template the Pool copies, its prediction line, and the level's hazards.
using UnityEngine;

public static class Bombs
{
    public static void Register()
    {
        Engine.Prefabs["Characters/Bomb"] = Bomb;
        Engine.Prefabs["Prefabs/PredictionLine"] = () => new GameObject("PredictionLine", typeof(LineRenderer), typeof(PredictionLine));
        Engine.Prefabs["Prefabs/Llama"] = Flame;
    }

    // What a level holds of bombs' business beyond its bombs, by level number.
    public static void AddToLevel(GameObject level, int n)
    {
    }

    static GameObject Bomb()
    {
        GameObject go = new GameObject("Bomb", typeof(Rigidbody), typeof(SphereCollider), typeof(SkinnedMeshRenderer), typeof(Animation), typeof(AudioSource));
        go.collider.enabled = false;
        go.renderer.enabled = false;
        go.renderer.sharedMaterials = new[] { new Material { name = "Detalles" }, new Material { name = "Bomba" } };
        go.rigidbody.isKinematic = true;
        go.rigidbody.useGravity = false;
        Bomba bomba = go.AddComponent<Bomba>();
        Scenes.Art(bomba);
        bomba.groundLayerMask = bomba.collisionLayerMask = 1 << Levels.GroundLayer;
        return go;
    }

    static GameObject Flame()
    {
        GameObject go = new GameObject("Llama", typeof(SkinnedMeshRenderer), typeof(Llama));
        go.tag = "Llama";
        return go;
    }
}
