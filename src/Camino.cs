/*
 * Models a path between board tiles (Casilla) as a Bezier curve whose control points are this
 * object's children, taken in name order. Awake caches those points and an approximate length.
 * GetCaminoCoords samples the curve for a moving piece, orients the sample by travel direction and
 * shifts it sideways when several animal flags meet at a tile. Esconder, Salir and SalirInmediato
 * lower or raise the child pieces, with Salir animating them one at a time. The static GetCamino
 * and CheckAnimales helpers search a tile's conexiones list.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class Camino : MonoBehaviour
{
    /// <summary>
    /// Three-bit masks built by CheckAnimales: 4 when conejo is set, 2 for penguin, 1 for tortuga,
    /// so the combined names are the sums of their single-letter values.
    /// </summary>
    [System.Serializable]
    public enum Animales
    {
        T = 1,
        P = 2,
        PT = 3,
        C = 4,
        CT = 5,
        CP = 6,
        CPT = 7,
    };

    /// <summary>
    /// Only active paths count toward the mask in CheckAnimales.
    /// </summary>
    public bool activo = true;
    public bool alReves;
    /// <summary>
    /// Number of paths appearing together, stored by Salir and used to divide the sound volume.
    /// </summary>
    int caminos;
    /// <summary>
    /// Control point positions on the XZ plane, in the same name order as sortedList, cached once
    /// in Awake.
    /// </summary>
    List<Vector2> coords;
    List<Transform> sortedList;
    public List<Casilla> casillas;

    public bool conejo;
    public bool penguin;
    public bool tortuga;

    public bool caminoOculto;

    float length;

    /// <summary>
    /// Builds a three-character binary string, rabbit then penguin then turtle, from every active
    /// connection of the tile. For example, an active rabbit path and an active turtle path give
    /// "101", which is 5 (CT). With none active the string is "000", which is 0 and matches no
    /// named member.
    /// </summary>
    public static Animales CheckAnimales(Casilla cas)
    {
        var tur = "0";
        var pin = "0";
        var rab = "0";

        foreach (Camino c in cas.conexiones)
        {
            if (c.activo)
            {
                if (c.tortuga) tur = "1";
                if (c.penguin) pin = "1";
                if (c.conejo) rab = "1";
            }
        }

        return (Animales)System.Convert.ToInt32(rab + pin + tur, 2);
    }

    public virtual void Esconder()
    {
        activo = false;

        // Drops each piece 0.25 below the level that SalirInmediato and SalirCoroutine bring it
        // to.
        foreach (Transform child in transform)
        {
            child.localPosition = new Vector3(child.localPosition.x, -0.25f, child.localPosition.z);
        }
    }

    public virtual void Salir(int c)
    {
        // Resets every piece to the lowered height so the coroutine's +0.25 rise ends at zero.
        foreach (Transform child in transform)
        {
            child.localPosition = new Vector3(child.localPosition.x, -0.25f, child.localPosition.z);
        }
        activo = true;
        this.caminos = c;
        StartCoroutine(SalirCoroutine());
    }


    public virtual void SalirInmediato()
    {
        activo = true;
        foreach (Transform child in transform)
        {
            child.localPosition = new Vector3(child.localPosition.x, 0, child.localPosition.z);
        }
    }

    public virtual void Awake()
    {
        coords = new List<Vector2>();
        List<Transform> unsortedList = new List<Transform>();
        foreach (Transform child in transform)
        {
            unsortedList.Add(child);
        }
        // Children are ordered by name so the curve's control points follow a fixed sequence
        // regardless of hierarchy order.
        sortedList = unsortedList.OrderBy(go => go.name).ToList();
        foreach (Transform punto in sortedList)
        {
            coords.Add(new Vector2(punto.position.x, punto.position.z));
        }

        length = 0;
        // Length is approximated by summing chord distances between curve samples at index/Count
        // and (index+1)/Count; with 4 points this samples t = 0, 0.25, 0.5, 0.75 and 1.
        for (int index = 0; index < sortedList.Count; ++index)
        {
            Vector3 dPrev = Bezier(coords, (float)index / sortedList.Count);
            Vector3 dCurrent = Bezier(coords, (index + 1f) / sortedList.Count);

            Vector2 dPrev2D = new Vector2(dPrev.x, dPrev.y);
            Vector2 dCurrent2D = new Vector2(dCurrent.x, dCurrent.y);

            length += Vector2.Distance(dPrev2D, dCurrent2D);
        }

    }

    public virtual float Length()
    {
        return length;
    }


    public virtual Vector3 GetCaminoCoords(Casilla c1, Casilla c2, float delta, PlayerMap.PlayerMapAnimal animal)
    {
        // The sample position and the direction test below both assume delta lies in 0..1.
        delta = Mathf.Clamp(delta, 0, 1);

        if (!casillas.Contains(c1))
        {
            Debug.Log("La casilla " + c1.name + " no está conectada al camino " + gameObject.name);
            return Vector2.zero;
        }
        if (!casillas.Contains(c2))
        {
            Debug.Log("La casilla " + c2.name + " no está conectada al camino " + gameObject.name);
            return Vector2.zero;
        }


        Vector2 c1c = new Vector2(c1.transform.localPosition.x, c1.transform.localPosition.z);
        Vector2 c2c = new Vector2(c2.transform.localPosition.x, c2.transform.localPosition.z);


        // raw.x is world X and raw.y is world Z, because coords holds (x, z) pairs.
        var raw = Bezier(coords, delta);
        Vector3 punto;
        Vector2 primero = new Vector2(sortedList[0].transform.localPosition.x, sortedList[0].transform.localPosition.z);
        // If c1 is nearer the first control point, travel follows the curve's own direction and z
        // is +1, with alReves inverting the sign. The z component carries this sign rather than a
        // height.
        if (Vector2.Distance(c1c, primero) < Vector2.Distance(c2c, primero))
        {
            punto = new Vector3(raw.x, raw.y, alReves ? -1 : 1);
        }
        else
        {
            punto = new Vector3(raw.x, raw.y, alReves ? 1 : -1);
        }

        //Calculamos posición del camino dependiendo de los animales conectados
        Animales ani;
        // Picks the tile at the end of the curve the sample is nearer. When travelling backwards
        // (z < 0), delta < 0.5 is near c2's end, so c2's animals decide the lane.
        if (punto.z < 0)
        {
            if (delta < 0.5f)
                ani = CheckAnimales(c2);
            else
                ani = CheckAnimales(c1);
        }
        else
        {
            if (delta < 0.5f)
                ani = CheckAnimales(c1);
            else
                ani = CheckAnimales(c2);
        }
        // Lane offset is (2·(delta−0.5))²·0.6: 0.6 at either tile, 0 at the midpoint, 0.15 at
        // delta 0.25. Lanes therefore split near the tiles and merge mid-path. Penguin and turtle
        // move in opposite directions on X, and rabbit moves opposite to turtle.
        switch (animal)
        {
            case PlayerMap.PlayerMapAnimal.Penguin:
                switch (ani)
                {
                    case Animales.PT: punto.x -= Mathf.Pow(2 * (delta - 0.5f), 2) * 0.6f; break;
                    case Animales.CP: punto.x += Mathf.Pow(2 * (delta - 0.5f), 2) * 0.6f; break;
                }
                break;
            case PlayerMap.PlayerMapAnimal.Rabbit:
                switch (ani)
                {
                    case Animales.CT:
                    case Animales.CP:
                        punto.x -= Mathf.Pow(2 * (delta - 0.5f), 2) * 0.6f;
                        break;
                    // With all three animals present, the rabbit moves twice as far on X and also
                    // moves along Z, away from the centre lane.
                    case Animales.CPT:
                        punto.x -= Mathf.Pow(2 * (delta - 0.5f), 2) * 1.2f;
                        punto.y += Mathf.Pow(2 * (delta - 0.5f), 2) * 0.6f;
                        break;
                }
                break;
            case PlayerMap.PlayerMapAnimal.Turtle:
                switch (ani)
                {
                    case Animales.PT:
                    case Animales.CT:
                        punto.x += Mathf.Pow(2 * (delta - 0.5f), 2) * 0.6f;
                        break;
                    case Animales.CPT:
                        punto.x += Mathf.Pow(2 * (delta - 0.5f), 2) * 1.2f;
                        punto.y += Mathf.Pow(2 * (delta - 0.5f), 2) * 0.6f;
                        break;
                }
                break;
        }

        return punto;
    }


    /// <summary>
    /// De Casteljau's recursion: it blends the curves of the first n−1 and last n−1 points by t.
    /// Every level makes two calls, so the work grows as 2^n with the number of control points.
    /// </summary>
    public virtual Vector2 Bezier(List<Vector2> point_list, float t)
    {
        if (point_list.Count == 1)
        {
            return point_list[0];
        }
        else if (point_list.Count == 0)
        {
            return Vector2.zero;
        }
        var r1 = Bezier(point_list.GetRange(0, point_list.Count - 1), t);
        var r2 = Bezier(point_list.GetRange(1, point_list.Count - 1), t);
        return (1f - t) * r1 + t * r2;
    }

    public virtual IEnumerator SalirCoroutine()
    {
        List<Transform> unsortedList = new List<Transform>();
        foreach (Transform child in transform)
        {
            unsortedList.Add(child);
        }
        // This local list shadows the field, and it is rebuilt here in name order so the pieces
        // rise in curve order.
        List<Transform> sortedList = unsortedList.OrderBy(go => go.name).ToList();


        int ntrozos = sortedList.Count;
        int trozos = 0;
        foreach (Transform child in sortedList)
        {
            float offset = 0;
            while (offset < 0.25f)
            {
                // Raises at one unit per second and clamps the last step, so each piece ends
                // exactly 0.25 higher.
                var subida = Mathf.Min(Time.deltaTime, 0.25f - offset);
                offset += subida;
                child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y + subida, child.localPosition.z);

                yield return null;
            }
            trozos++;
            // Pitch climbs from just above 1 to 3 across the pieces. With 4 pieces it goes 1.5, 2,
            // 2.5 and 3.
            audio.pitch = (float)trozos / ntrozos * 2 + 1;
            // Volume is split across simultaneous paths. For example, caminos = 2 with an FX
            // preference of 80 gives 0.5 × 0.8 = 0.4.
            audio.volume = (1f / caminos) * (Preferences.GetFXVolume() / 100f);
            audio.Play();
            Instantiate(Resources.Load("Prefabs/CFX_MagicPoof"), child.position, Quaternion.identity);
        }
    }

    public virtual bool HayCaminoACasilla(Casilla c)
    {
        return casillas.Contains(c);
    }

    /// <summary>
    /// True only when the tile is an endpoint and the flag for this animal is set. Any other animal
    /// value gives false.
    /// </summary>
    public virtual bool HayCaminoACasilla(Casilla c, PlayerMap.PlayerMapAnimal animal)
    {
        if (casillas.Contains(c))
        {
            switch (animal)
            {
                case PlayerMap.PlayerMapAnimal.Rabbit:
                    if (conejo) return true;
                    else break;
                case PlayerMap.PlayerMapAnimal.Penguin:
                    if (penguin) return true;
                    else break;
                case PlayerMap.PlayerMapAnimal.Turtle:
                    if (tortuga) return true;
                    else break;
                default:
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first connection of c1 that reaches c2 and allows the animal, and skips ones
    /// that reach c2 but forbid it. The activo flag is not checked. Returns null if no connection
    /// matches.
    /// </summary>
    public static Camino GetCamino(Casilla c1, Casilla c2, PlayerMap.PlayerMapAnimal animal)
    {
        foreach (Camino camino in c1.conexiones)
        {
            foreach (Casilla c in camino.casillas)
            {
                if (c == c2)
                {
                    switch (animal)
                    {
                        case PlayerMap.PlayerMapAnimal.Rabbit:
                            if (camino.conejo) return camino;
                            break;
                        case PlayerMap.PlayerMapAnimal.Penguin:
                            if (camino.penguin) return camino;
                            break;
                        case PlayerMap.PlayerMapAnimal.Turtle:
                            if (camino.tortuga) return camino;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same search without the animal filter, so it returns the first path joining the two tiles,
    /// or null.
    /// </summary>
    public static Camino GetCamino(Casilla c1, Casilla c2)
    {
        foreach (Camino camino in c1.conexiones)
        {
            foreach (Casilla c in camino.casillas)
            {
                if (c == c2)
                {
                    return camino;
                }
            }
        }
        return null;
    }

}
