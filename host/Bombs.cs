// The bombs and what burns them: the bomb template the Pool copies, its prediction line, the flame of its fuse, and
// the level's hazards and props (crusher, door and pads, spiders, pigeons, barrel and watermelon, pineapple), each in
// the level whose code names it, or in one of its own where the code names none.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Bombs
{
    public static void Register()
    {
        Engine.Prefabs["Characters/Bomb"] = Bomb;
        Engine.Prefabs["Prefabs/PredictionLine"] = () => new GameObject("PredictionLine", typeof(LineRenderer), typeof(PredictionLine));
        Engine.Prefabs["Prefabs/Llama"] = Flame;
        Engine.Prefabs["Prefabs/Explosive"] = () => new GameObject("Explosive", typeof(ParticleSystem), typeof(Explosive));
    }

    // What a level holds of bombs' business beyond its bombs, by level number.
    public static void AddToLevel(GameObject level, int n)
    {
        if (n == 5) Spider(level, 1, new Vector3(-2f, 9f, 10f));
        if (n == 10) Crusher(level, new Vector3(0f, 1f, 8.5f));
        if (n == 12) BarrelAndWatermelon(level);
        if (n == 13) Pineapple(level, new Vector3(0f, 1f, 10f));
        if (n == 22) Pigeons(level);
        if (n == 23)
        {
            Spider(level, 2, new Vector3(-2f, 9f, 10f));
            Levels.Place(level, "LuzLLama", new Vector3(-125f, 4f, 4f), typeof(Light));
        }
        if (n == 26) Door(level, new Vector3(0f, 1f, 1f), new Vector3(0f, 1f, -1f), new Vector3(0f, 2f, -3.5f));
    }

    static GameObject Bomb()
    {
        GameObject go = new GameObject("Bomb", typeof(Rigidbody), typeof(SphereCollider), typeof(SkinnedMeshRenderer), typeof(Animation), typeof(AudioSource));
        go.tag = "Bomba";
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

    // A trigger box in world terms.
    static GameObject Trigger(GameObject level, string name, Vector3 world, Vector3 size)
    {
        GameObject go = Levels.Piece(level, name, world, size);
        go.collider.isTrigger = true;
        go.layer = 0;
        return go;
    }

    // A block that crushes: bombs in it explode and characters in it are crushed. As the scene animates it, it is down
    // crushing for two seconds, then up out of reach and harmless for two, in turn.
    public static GameObject Crusher(GameObject level, Vector3 world)
    {
        GameObject go = Trigger(level, "Aplastador", world, new Vector3(4f, 2f, 2f));
        go.AddComponent<Aplastador>().aplastante = true;
        go.AddComponent<CrusherAnimation>();
        return go;
    }

    public class CrusherAnimation : MonoBehaviour
    {
        public virtual void Start()
        {
            InvokeRepeating("Move", 2f, 2f);
        }

        public virtual void Move()
        {
            Aplastador aplastador = GetComponent<Aplastador>();
            aplastador.aplastante = !aplastador.aplastante;
            transform.position += Vector3.up * (aplastador.aplastante ? -4f : 4f);
        }
    }

    // Two pads that open the door when characters stand on both at once.
    public static Puerta Door(GameObject level, Vector3 pad1, Vector3 pad2, Vector3 door)
    {
        Puerta puerta = Levels.Piece(level, "Puerta", door, new Vector3(4f, 4f, 1f)).AddComponent<Puerta>();
        CircularKey[] pads = new CircularKey[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject go = Trigger(level, "CFX_Circular" + (i + 1), i == 0 ? pad1 : pad2, new Vector3(3f, 2f, 1.5f));
            go.AddComponent<ParticleSystemRenderer>();
            go.AddComponent<ParticleSystem>();
            go.AddComponent<AudioSource>();
            pads[i] = go.AddComponent<CircularKey>();
            Scenes.Art(pads[i]);
            pads[i].puerta = puerta;
            go.AddComponent<Resetable>();
        }
        pads[0].portal1 = pads[1].portal1 = pads[0];
        pads[0].portal2 = pads[1].portal2 = pads[1];
        return puerta;
    }

    static void Spider(GameObject level, int number, Vector3 world)
    {
        GameObject go = Levels.Place(level, "Spider" + number, world, typeof(LineRenderer), typeof(Rigidbody), typeof(Animation));
        go.rigidbody.useGravity = false;
        ((LineRenderer)go.renderer).SetVertexCount(2);
        Prefabs.Part(go, "Spider", typeof(SkinnedMeshRenderer)).renderer.sharedMaterials = new[] { new Material { name = "cuerpoSpider" } };
        Spider spider = go.AddComponent<Spider>();
        Scenes.Art(spider);
        spider.spiderNumber = number;
        spider.layerMask = 1 << 10 | 1 << 11;
        spider.alturaMinima = 2f;
    }

    static void Pineapple(GameObject level, Vector3 world)
    {
        GameObject go = Levels.Place(level, "pineapple", world, typeof(Rigidbody), typeof(SphereCollider), typeof(Takeable), typeof(Resetable), typeof(Pineapple));
        go.layer = 10;
    }

    // Level 12: on the right the barrel, plugged by a spike; on the left the low pond, round the bomb and below its flame
    // until the barrel's water, run down the gutter, raises it; between them the watermelon wheel, round and half sunk, that
    // a rabbit on it rolls to turn the gutter. Each stream runs six seconds, as long as the code waits for the gutter.
    static void BarrelAndWatermelon(GameObject level)
    {
        Barril barril = Trigger(level, "Barril", new Vector3(0f, 2f, -8f), new Vector3(2f, 4f, 2f)).AddComponent<Barril>();
        ParticleSystem[] streams = new ParticleSystem[4];
        for (int i = 0; i < 4; i++)
        {
            streams[i] = Prefabs.Part(barril.gameObject, "Agua" + (i + 1), typeof(ParticleSystem)).particleSystem;
            streams[i].loop = false;
            streams[i].duration = 6f;
        }
        barril.agua = streams[0];
        barril.agua2 = streams[1];
        barril.agua3 = streams[2];
        barril.agua4 = streams[3];
        barril.aguagua1 = Prefabs.Part(barril.gameObject, "aguagua1");
        barril.aguagua2 = Prefabs.Part(barril.gameObject, "aguagua2");
        GameObject canal = Levels.Place(level, "Canal", new Vector3(0f, 3f, 14f));
        barril.canaleta = Prefabs.Part(canal, "Canaleta").transform;
        barril.canaleta.localPosition = new Vector3(0f, 0f, 2.2f);
        GameObject pond = Trigger(level, "AguaBaja", new Vector3(0f, -5.3f, 20.5f), new Vector3(6f, 14.8f, 7f));
        pond.layer = 4;
        barril.aguaBaja = pond.transform;
        GameObject pincho = Levels.Piece(level, "Pincho", new Vector3(0f, 2f, -8f), new Vector3(0.5f, 0.5f, 0.5f));
        pincho.AddComponent<Rigidbody>().isKinematic = true;
        pincho.layer = 10;
        pincho.AddComponent<Takeable>();
        pincho.AddComponent<Resetable>();
        GameObject go = Levels.Place(level, "Sandia", new Vector3(0f, -1f, 14f), typeof(SphereCollider));
        ((SphereCollider)go.collider).radius = 3.5f;
        go.layer = Levels.GroundLayer;
        go.AddComponent<AudioSource>();
        Sandia sandia = go.AddComponent<Sandia>();
        Scenes.Art(sandia);
        sandia.canaleta = barril.canaleta;
        sandia.rueda = Prefabs.Part(go, "Rueda");
        for (int i = 1; i <= 2; i++)
            Prefabs.Part(sandia.rueda, "Rueda" + i, typeof(Animation)).animation.clip = new AnimationClip { name = "Girar" };
        sandia.polvo1 = Prefabs.Part(go, "Polvo1", typeof(ParticleSystem)).particleSystem;
        sandia.polvo2 = Prefabs.Part(go, "Polvo2", typeof(ParticleSystem)).particleSystem;
    }

    // Level 22: the pigeon that guards its perch (upright once the level stands up and facing left, as its code turns it
    // about its up), a flock flying by (half a turn ahead), two bombs and the hole that follows them.
    static void Pigeons(GameObject level)
    {
        GameObject ninja = Levels.Piece(level, "Paloma", new Vector3(0f, 12f, 20f), new Vector3(1f, 1f, 1f));
        ninja.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        ninja.AddComponent<Rigidbody>();
        ninja.AddComponent<Animation>();
        ninja.AddComponent<AudioSource>();
        Paloma paloma = ninja.AddComponent<Paloma>();
        Scenes.Art(paloma);
        paloma.palomaNinja = true;
        GameObject flock = Levels.Place(level, "Palomas", new Vector3(10f, 15f, 10f), typeof(Animation));
        flock.AddComponent<HalfAnim>().isHalf = true;
        for (int i = 0; i < 2; i++)
        {
            GameObject bird = Prefabs.Part(flock, "Paloma" + (i + 1), typeof(SphereCollider), typeof(Animation));
            bird.transform.localPosition = new Vector3(0f, 2f * i, 0f);
            Paloma p = bird.AddComponent<Paloma>();
            Scenes.Art(p);
            p.palomaDerecha = i == 1;
        }
        HoleFollowTarget hole = level.AddComponent<HoleFollowTarget>();
        hole.hole = Levels.Place(level, "Hole", new Vector3(0f, 1f, 4f)).transform;
    }
}
