/*
 * Collects session figures and device details into a plain-text report with sections for general,
 * video, game and per-level data. Other scripts push game state in through the setters and, for
 * the per-level data, replace the four public lists by reference. Update runs every frame,
 * measures the frame rate over half-second windows and folds each window into a running average.
 * GetInforme reads the stored fields, the running average, Unity's SystemInfo, Application and
 * Input values and Preferences into a single string. Before GetInforme is called, each per-level
 * list must hold at least 30 entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
[Serializable]
public class Informe : MonoBehaviour
{
    /// <summary>
    /// Length of one frame-rate window in seconds of Time.deltaTime. It is set to 0.5 in the
    /// constructor, and Start and every window close copy it into timeleft.
    /// </summary>
    private float updateInterval;

    /// <summary>
    /// Running sum of each frame's rate inside the current window. At window close it is divided by
    /// frames and reset to 0.
    /// </summary>
    private float accum;

    private int frames;

    /// <summary>
    /// Index of the last finished window: -1 from Start until the first window closes, then 0, 1, 2
    /// and so on. Update uses it plus one as the running-mean divisor and wraps it after 50000.
    /// </summary>
    private int calculated;

    private float timeleft;

    /// <summary>
    /// Stays at the float default of 0 until the first window closes, so a report built in the
    /// first half second prints 0 here.
    /// </summary>
    private float averageFPS;

    private bool fullVersion;

    private string version;

    private bool derrotado;

    private bool victorioso;

    private int vidas;

    private int soles;

    private int puntos;

    private int levelGameOver;

    private float tiempo;

    private int record;

    /// <summary>
    /// The first-boss snapshot is stored and returned unchanged through its Set/Get pairs, and
    /// GetInforme prints it. The class never computes it from the other fields.
    /// </summary>
    private int vidasPrimerBoss;

    private int solesPrimerBoss;

    private int puntosPrimerBoss;

    private int maximoVidas;

    /// <summary>
    /// The four lists are indexed by level number. Index 0 is the map entry, of which GetInforme
    /// reads only solCogido[0], and indexes 1 to 29 are read in its loop.
    /// </summary>
    public List<int> muertes;

    public List<int> reinicios;

    public List<int> misRecords;

    public List<bool> solCogido;

    public Informe()
    {
        // With 0.5-second windows at a steady 60 fps, each window averages about 30 frames.
        updateInterval = 0.5f;
    }

    /// <summary>
    /// Empties the lists currently held in place, then keeps the caller's lists by reference, so
    /// later changes the caller makes to them show up in the next report. The four fields must
    /// already reference lists when this is called, because Clear is called on each.
    /// </summary>
    public virtual void SetMuertesReiniciosPuntosSoles(List<int> m, List<int> r, List<int> p, List<bool> s)
    {
        muertes.Clear();
        reinicios.Clear();
        misRecords.Clear();
        solCogido.Clear();
        muertes = m;
        reinicios = r;
        misRecords = p;
        solCogido = s;
    }

    public virtual void SetMaximoVidas(int v)
    {
        maximoVidas = v;
    }

    public virtual void SetVidasPrimerBoss(int v)
    {
        vidasPrimerBoss = v;
    }

    public virtual int GetVidasPrimerBoss()
    {
        return vidasPrimerBoss;
    }

    public virtual void SetSolesPrimerBoss(int v)
    {
        solesPrimerBoss = v;
    }

    public virtual int GetSolesPrimerBoss()
    {
        return solesPrimerBoss;
    }

    public virtual int GetPuntosPrimerBoss()
    {
        return puntosPrimerBoss;
    }

    public virtual void SetPuntosPrimerBoss(int v)
    {
        puntosPrimerBoss = v;
    }

    public virtual void SetLevelGameOver(int v)
    {
        levelGameOver = v;
    }

    public virtual void SetTiempo(float v)
    {
        tiempo = v;
    }

    public virtual void SetRecord(int v)
    {
        record = v;
    }

    public virtual void SetPuntos(int v)
    {
        puntos = v;
    }

    public virtual void SetVidas(int v)
    {
        vidas = v;
    }

    public virtual void SetSoles(int v)
    {
        soles = v;
    }

    public virtual void SetVictorioso(bool v)
    {
        victorioso = v;
    }

    public virtual void SetDerrotado(bool v)
    {
        derrotado = v;
    }

    public virtual void SetFullVersion(bool v)
    {
        fullVersion = v;
    }

    public virtual void SetVersion(string s)
    {
        version = s;
    }

    public virtual void Start()
    {
        // Starting at -1 makes the first increment in Update give 0, so the first window sets
        // averageFPS directly instead of averaging with the default 0.
        timeleft = updateInterval;
        calculated = -1;
    }

    public virtual void Update()
    {
        timeleft -= Time.deltaTime;
        // Time.deltaTime is scaled by Time.timeScale, so dividing timeScale by it cancels the
        // scaling and gives the real frame rate. For example, at timeScale 0.5 with real frames of
        // 0.02 s, deltaTime is 0.01 and 0.5 / 0.01 = 50.
        accum += Time.timeScale / Time.deltaTime;
        frames++;
        // A window closes once timeleft reaches or drops below zero. Any overshoot past zero is
        // dropped, because timeleft is reset to the full interval rather than topped up.
        if (!(timeleft > 0))
        {
            // Mean of the per-frame rates in the window. For example, 25 frames at 50 each give
            // accum 1250 and 1250 / 25 = 50.
            var fps = accum / frames;
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
            // Worked example of the running mean: the first window gives 60, so averageFPS = 60.
            // The second gives 30 with calculated = 1, so 60 + (30 - 60) / 2 = 45. Resetting after
            // 50000 windows, about 6.9 hours at 0.5 s each, restarts the average from the next
            // window.
            calculated++;
            if (calculated > 50000)
            {
                calculated = 0;
            }

            // True for the first window (Start sets -1) and right after the wrap, so that window's
            // value replaces the whole history.
            if (calculated == 0)
            {
                averageFPS = fps;
            }
            else
            {
                // Incremental running mean that avoids keeping every sample. The divisor is the
                // sample count, so each new window weighs less as samples accumulate.
                averageFPS += (fps - averageFPS) / (calculated + 1);
            }
        }
    }

    /// <summary>
    /// Builds the report by appending, one line at a time, a label, a value read at call time and a
    /// line break. It reads the device identifier and local time, then the General, Vídeo, Partida
    /// and Por nivel sections.
    /// </summary>
    public virtual string GetInforme()
    {
        string informe = RuntimeServices.op_Addition(
            RuntimeServices.op_Addition("ID: ", SystemInfo.deviceUniqueIdentifier),
            "\n"
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("Fecha y hora: ", DateTime.Now),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(informe, "\nGeneral\n-----------\n");
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("Player de Unity: ", Application.platform),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("SO: ", SystemInfo.operatingSystem),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "Idioma SO: ",
                    Application.systemLanguage
                ),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("Procesador: ", SystemInfo.processorType),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("Núcleos: ", SystemInfo.processorCount),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("Memoria: ", SystemInfo.systemMemorySize),
                " MB\n"
            )
        );
        // Only the first connected controller's name is printed. With none connected, the line
        // reads False.
        var mando = Input.GetJoystickNames();
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                "Mando: ",
                mando.Length <= 0
                    ? "False\n"
                    : RuntimeServices.op_Addition(
                        RuntimeServices.op_Addition("True (", mando[0]),
                        ")\n"
                    )
            )
        );
        informe = RuntimeServices.op_Addition(informe, "\nVídeo\n---------\n");
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "Tarjeta Gráfica: ",
                    SystemInfo.graphicsDeviceName
                ),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "Memoria de Vídeo: ",
                    SystemInfo.graphicsMemorySize
                ),
                " MB\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "API soportada: ",
                    SystemInfo.graphicsDeviceVersion
                ),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "Nivel de Shader: ",
                    SystemInfo.graphicsShaderLevel
                ),
                "\n"
            )
        );
        // Resolution and quality are the values Preferences returns, not values read from the
        // screen or Unity's quality settings.
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    RuntimeServices.op_Addition(
                        RuntimeServices.op_Addition(
                            "Resolución: ",
                            Preferences.GetResolution().width
                        ),
                        "x"
                    ),
                    Preferences.GetResolution().height
                ),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "Calidad: ",
                    Preferences.GetQualityLevel()
                ),
                "\n"
            )
        );
        // Prints the running average as it stands at call time.
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("FPS medio: ", averageFPS),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(informe, "\nPartida\n-----------\n");
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "Versión completa: ",
                    fullVersion
                ),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("Versión del juego: ", version),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "Idioma Juego: ",
                    Preferences.GetLanguage()
                ),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("Tiempo partida: ", tiempo),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("Ha muerto: ", derrotado),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "Nivel Game Over: ",
                    levelGameOver
                ),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "Juego completado: ",
                    victorioso
                ),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("Puntuación: ", puntos),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("Record: ", record),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "Número máximo de vidas: ",
                    maximoVidas
                ),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "Soles con los que llegó al 1º Boss: ",
                    solesPrimerBoss
                ),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "Vidas con las que llegó al 1º Boss: ",
                    vidasPrimerBoss
                ),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    "Puntos con las que llegó al 1º Boss: ",
                    puntosPrimerBoss
                ),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("Soles: ", soles),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition("Vidas: ", vidas),
                "\n"
            )
        );
        informe = RuntimeServices.op_Addition(informe, "\nPor nivel\n---------------\n");
        informe = RuntimeServices.op_Addition(informe, "    MAPA:\n");
        // The map entry ends without a line break, because each level entry below starts with two
        // line breaks.
        informe = RuntimeServices.op_Addition(
            informe,
            RuntimeServices.op_Addition(
                "      -Sol cogido: ",
                solCogido[0]
            )
        );
        {
            int nivel = default(int);
            // Levels 1 to 29 are listed, so index 29 must exist in misRecords, reinicios, muertes
            // and solCogido. Otherwise the List indexer throws.
            for (nivel = 1; nivel < 30; nivel++)
            {
                // A level is listed when any of its points, restarts or deaths is above zero.
                // Whether its sun was collected is not part of this test, so a level with only the
                // sun set and all three counts at zero is left out.
                if (misRecords[nivel] > 0 || reinicios[nivel] > 0 || muertes[nivel] > 0)
                {
                    informe = RuntimeServices.op_Addition(
                        informe,
                        RuntimeServices.op_Addition(
                            RuntimeServices.op_Addition("\n\n    LEVEL ", nivel),
                            ":\n"
                        )
                    );
                    informe = RuntimeServices.op_Addition(
                        informe,
                        RuntimeServices.op_Addition(
                            RuntimeServices.op_Addition(
                                "      -Puntos: ",
                                misRecords[nivel]
                            ),
                            "\n"
                        )
                    );
                    informe = RuntimeServices.op_Addition(
                        informe,
                        RuntimeServices.op_Addition(
                            RuntimeServices.op_Addition(
                                "      -Sol cogido: ",
                                solCogido[nivel]
                            ),
                            "\n"
                        )
                    );
                    informe = RuntimeServices.op_Addition(
                        informe,
                        RuntimeServices.op_Addition(
                            RuntimeServices.op_Addition(
                                "      -Muertes: ",
                                muertes[nivel]
                            ),
                            "\n"
                        )
                    );
                    // No line break follows the restarts count. The next listed level's leading
                    // line breaks separate the entries, and the report ends here when this is the
                    // last one.
                    informe = RuntimeServices.op_Addition(
                        informe,
                        RuntimeServices.op_Addition(
                            "      -Reinicios: ",
                            reinicios[nivel]
                        )
                    );
                }
            }
        }

        // When no level passes the test, the report ends with the map's sun value.
        return informe;
    }

    public virtual void SendInforme()
    {
    }
}
