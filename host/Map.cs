// The world map of the Level1 scene, in its plainest working form: nine tiles in a row along x (tile 8, the sun
// tile, above tile 3), the paths that join them with their points, a stone on one path, the three animals, the ring
// and the light. The demo lacks level 9; tile 3 needs tile 1's suns as well as tile 2's; up from tile 2 is the
// sun tile, or tile 3 while that one is closed.
using System.Collections.Generic;
using UnityEngine;

public static class Map
{
    public static readonly int[][] Levels = {
        new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7, 8, 9 }, new[] { 10, 11, 12 }, new[] { 13, 14, 15 },
        new[] { 16, 17, 18 }, new[] { 19, 20, 21 }, new[] { 22, 23, 24, 25 }, new[] { 26, 27, 28 } };

    public static Mapa Build()
    {
        GameObject root = Scenes.Make("/Mapa", typeof(AudioSource));
        Mapa mapa = Scenes.Get<Mapa>(root);
        Scenes.Art(mapa);
        mapa.Aro = Scenes.Make("/Mapa/Aro", typeof(ParticleSystem));
        mapa.EfectoAro = mapa.Aro.particleSystem;
        mapa.luz = Scenes.Make("/Mapa/Luz", typeof(Light)).light;
        mapa.cartel = Scenes.Make("/Mapa/Cartel", typeof(MeshRenderer), typeof(CartelDemo));
        Casilla[] tiles = new Casilla[9];
        for (int i = 0; i < tiles.Length; i++)
        {
            GameObject go = Scenes.Make("/Mapa/Casilla" + (i + 1), typeof(MeshRenderer), typeof(AudioSource));
            go.transform.localPosition = i == 8 ? new Vector3(15f, 0f, 5f) : new Vector3(5f * i, 0f, 0f);
            go.renderer.sharedMaterials = new[] { new Material { name = "Casilla" }, new Material { name = "NoCompletada" } };
            Casilla c = go.AddComponent<Casilla>();
            Scenes.Art(c);
            c.id = i;
            c.activa = i < 3;
            c.levels = new List<int>(Levels[i]);
            c.levelsDemo = new List<int>(Levels[i]);
            c.levelsRapida = new List<int>(Levels[i]);
            tiles[i] = c;
        }
        tiles[8].casillaSol = true;
        tiles[2].levelsDemo.Remove(9);
        tiles[2].up = tiles[8];
        tiles[2].upAlternativo = tiles[3];
        tiles[3].solesNecesarios = tiles[3].solesNecesariosRapida = 5;
        tiles[7].casillaBoss = true;
        tiles[5].solesNecesarios = tiles[5].solesNecesariosRapida = 5;
        tiles[7].solesNecesarios = tiles[7].solesNecesariosRapida = 10;
        for (int i = 0; i < 8; i++)
        {
            if (i < 7) { tiles[i].right = tiles[i + 1]; tiles[i + 1].left = tiles[i]; }
            if (i >= 2) tiles[i + 1 == 8 ? 8 : i + 1].casillasRequeridas.Add(tiles[i]);
        }
        tiles[8].casillasRequeridas.Clear();
        tiles[8].casillasRequeridas.Add(tiles[3]);
        tiles[3].up = tiles[8];
        tiles[8].down = tiles[3];
        for (int i = 0; i < 8; i++)
        {
            Casilla from = i < 7 ? tiles[i] : tiles[3], to = i < 7 ? tiles[i + 1] : tiles[8];
            GameObject go = Scenes.Make("/Mapa/Camino" + (i + 1), typeof(AudioSource));
            for (int p = 0; p < 3; p++)
                Scenes.Make("/Mapa/Camino" + (i + 1) + "/p" + p).transform.localPosition =
                    Vector3.Lerp(from.transform.localPosition, to.transform.localPosition, (p + 1) / 4f);
            Camino camino = go.AddComponent<Camino>();
            camino.casillas = new List<Casilla> { from, to };
            camino.conejo = camino.penguin = camino.tortuga = true;
            camino.caminoOculto = i == 7;
            mapa.Caminos.Add(camino);
            from.caminos.Add(camino);
            from.conexiones.Add(camino);
            to.conexiones.Add(camino);
            if (i == 7) to.caminos.Add(camino);
        }
        // A stone on the path from the second square to the third: the animals jump or splash at it.
        GameObject piedra = Scenes.Make("/Mapa/Piedra", typeof(BoxCollider), typeof(Piedra));
        piedra.transform.localPosition = new Vector3(7.5f, 0f, 0f);
        piedra.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
        ((BoxCollider)piedra.collider).size = new Vector3(1f, 3f, 1f);
        piedra.collider.isTrigger = true;
        mapa.Casillas = new List<Casilla>(tiles);
        mapa.conejoMapa = Animal("conejoMapa", tiles[0]);
        mapa.penguinMapa = Animal("penguinMapa", tiles[1]);
        mapa.tortugaMapa = Animal("turtleMapa", tiles[2]);
        return mapa;
    }

    static PlayerMap Animal(string name, Casilla tile)
    {
        GameObject go = Scenes.Make("/Mapa/" + name, typeof(Animation), typeof(AudioSource), typeof(SphereCollider), typeof(Rigidbody));
        go.transform.localPosition = tile.transform.localPosition;
        go.rigidbody.isKinematic = true;
        ((SphereCollider)go.collider).isTrigger = true;
        PlayerMap animal = go.AddComponent<PlayerMap>();
        Scenes.Art(animal);
        return animal;
    }
}
