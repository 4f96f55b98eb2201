// The game's scenes, which are not here: for each scene name the code loads, the objects that the scripts find by
// path or tag, with the project's own components where the code gets them by type, the children it finds by name
// and the inspector fields it dereferences. Everything else is a blank placeholder.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Keeps the builder for every scene the game loads; Program.Boot calls Register before it loads
/// Loader2, so that Engine can build any scene from its name.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Scenes["Loader2"] = Loader2;
        // The menu and the first level are keyed by the AppConstants names, so these entries match
        // the names that Loader2 asks for.
        Engine.Scenes[AppConstants.MENUMAIN_LEVEL] = MenuMain;
        Engine.Scenes[AppConstants.LEVEL1_LEVEL] = Level1;
        Engine.Scenes["Title"] = Title;
    }

    // An object at a path of names from the root, made where missing, on layer 8: the scenes' layer, which the
    // profile previews keep (LevelLoader.LoadLevelOnly removes the untagged objects of every other layer).
    public static GameObject Make(string path, params Type[] components)
    {
        // With no parent yet, the first name is looked up among the root objects; for
        // "/HUD/MainHUD/Camera", "HUD" is matched at the root, "MainHUD" under it, and each
        // missing name is created under the last one.
        Transform parent = null;
        GameObject go = null;
        foreach (string name in path.TrimStart('/').Split('/'))
        {
            Transform found = parent == null ? null : parent.Find(name);
            // The loop does not stop at the first match, so if several roots share the name, the
            // last one listed wins.
            if (found == null && parent == null)
                foreach (GameObject root in Engine.SceneObjects())
                    if (root.name == name && root.transform.parent == null) found = root.transform;
            if (found == null)
            {
                // A new root keeps its default position; a new child is set to its parent's
                // origin, so callers move objects only where they set a position.
                go = new GameObject(name);
                go.layer = 8;
                if (parent != null)
                {
                    go.transform.parent = parent;
                    go.transform.localPosition = Vector3.zero;
                }
            }
            else go = found.gameObject;
            parent = go.transform;
        }
        // Components go on the final object only, and they are added even when that object already
        // existed, unlike Get, which adds only when the component is missing.
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static T Get<T>(GameObject go) where T : Component
    {
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // Blank placeholders for the art the inspector would hold: clips, materials, textures, shaders.
    public static void Art(Component c)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(c) != null) continue;
            Type t = f.FieldType;
            // Fields of any other type stay null.
            if (t == typeof(AudioClip) || t == typeof(AnimationClip) || t == typeof(Material) || t == typeof(Shader)
                || t == typeof(Texture) || t == typeof(Texture2D) || t == typeof(Mesh))
            {
                UnityEngine.Object blank = (UnityEngine.Object)Activator.CreateInstance(t);
                blank.name = f.Name;
                // A blank material also gets a main texture of the same name, so a renderer using
                // it shows that name in Program's Describe.
                if (blank is Material) ((Material)blank).mainTexture = new Texture { name = f.Name };
                f.SetValue(c, blank);
            }
        }
    }

    // Scene objects for the inspector's GameObject fields that are still empty, each named after its field.
    public static void Objects(Component c, string parentPath, params string[] fields)
    {
        foreach (string name in fields)
        {
            // Every name must be a public field of c's type that holds a GameObject.
            FieldInfo f = c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static);
            // Fields set earlier are kept; an empty one gets an object at parentPath plus the
            // field's name, such as ui + "/backButton1".
            if (f.GetValue(c) == null) f.SetValue(c, Make(parentPath + "/" + name));
        }
    }

    // A menu button as NGUI makes it: a collider, the button, and the message it sends when released.
    public static GameObject Button(string path, GameObject target, string function)
    {
        // Get reuses a collider, button and message already on the object, so calling Button on a
        // path that Objects filled earlier gives that same object, without duplicates.
        GameObject go = Make(path);
        Get<BoxCollider>(go);
        Get<UIButton>(go);
        UIButtonMessage message = Get<UIButtonMessage>(go);
        message.target = target;
        message.functionName = function;
        // Firing on release matches Program.Click, which sends OnPress false before OnClick.
        message.trigger = UIButtonMessage.Trigger.OnRelease;
        return go;
    }

    // Scenery that shows a day or a night look.
    static GameObject Scenery(string path)
    {
        GameObject go = Make(path, typeof(MeshRenderer));
        Art(go.AddComponent<FondoDiaNoche>());
        return go;
    }

    /// <summary>
    /// Preferences is built before the Loader2 object.
    /// </summary>
    static void Loader2()
    {
        Make("/Preferences", typeof(Preferences), typeof(Efectos));
        Make("/Loader2", typeof(Loader2));
    }

    static void MenuMain()
    {
        // The camera is the target of every menu button, because GameLogic is added to it below.
        GameObject camera = Make("/Camera", typeof(Camera), typeof(AudioSource), typeof(Animation));
        camera.tag = "MainCamera";
        // The level camera looks across the levels from the side: along x, with the screen's right towards -z.
        camera.transform.position = new Vector3(-20f, 5f, 10f);
        camera.transform.rotation = Quaternion.LookRotation(Vector3.right);
        Make("/Camera/CameraBackground");
        // The HUD and the options sit 1000 and 2000 units below the origin, away from each other
        // and from the scenery made at the origin.
        Make("/HUD").transform.position = new Vector3(0f, -1000f, 0f);
        Make("/HUD/MainHUD/Camera", typeof(Camera));
        Make("/Options").transform.position = new Vector3(0f, -2000f, 0f);
        // Get leaves FadeMesh with one MeshRenderer, even if it is built again.
        Get<MeshRenderer>(Make("/HUD/MainHUD/Camera/Anchor/Panel/FadeMesh"));
        Make("/HUD/MainHUD/Camera/Anchor/Panel/LeftArrow", typeof(BoxCollider));
        Make("/HUD/MainHUD/Camera/Anchor/Panel/RightArrow", typeof(BoxCollider));
        Scenery("/Background1");
        GameObject cameraM = Make("/CameraM", typeof(Camera), typeof(SmoothFollowMap));
        Make("/Pause Controller", typeof(EleckTek.PauseController));
        Make("/CreadorDeMechas", typeof(CreadorDeMechas));
        Make("/SavingSystem", typeof(SavingSystem));
        Make("/IBInput", typeof(IBInput));
        // A character that Resources.Load cannot find leaves its pool field null.
        Pool pool = Make("/Pool", typeof(Pool)).GetComponent<Pool>();
        pool.penguin = (GameObject)Resources.Load("Characters/Penguin");
        pool.rabbit = (GameObject)Resources.Load("Characters/Rabbit");
        pool.eva = (GameObject)Resources.Load("Characters/Eva");
        pool.turtle = (GameObject)Resources.Load("Characters/Turtle");
        pool.bomb = (GameObject)Resources.Load("Characters/Bomb");
        GameLogic logic = camera.AddComponent<GameLogic>();
        // Art runs before the fields are assigned, and it fills only the ones still null.
        Art(logic);
        logic.cameraM = cameraM;
        string ui = "/HUD/MainHUD/Camera/Anchor/Panel";
        logic.emptySonido = Make("/emptySonido", typeof(AudioSource));
        Art(logic.emptySonido.AddComponent<sonidos>());
        // Each button calls the GameLogic method of that name on the camera when it is released.
        logic._continuar = Button(ui + "/Continuar", camera, "Continuar");
        logic._reiniciar = Button(ui + "/Reiniciar", camera, "Reiniciar");
        logic._salir = Button(ui + "/Salir", camera, "Salir");
        logic.SI = Button(ui + "/SI", camera, "SalirYa");
        logic.NO = Button(ui + "/NO", camera, "No");
        logic.demoRapida = Button(ui + "/demoRapida", camera, "RapidaDelayed");
        logic.demoCompleta = Button(ui + "/demoCompleta", camera, "CompletaDelayed");
        logic.opciones = Button(ui + "/opciones", camera, "Opciones");
        Button(ui + "/_panelMainScreen/Greenlight", camera, "GreenlightClicked");
        Button(ui + "/_panelMainScreen/Twitter", camera, "TwitterClicked");
        Button(ui + "/_panelMainScreen/Facebook", camera, "FacebookClicked");
        // These labels also make the deleteButton and copyButton objects that Objects then picks
        // up.
        foreach (string label in new[] { "/Reiniciar/Label", "/demoRapida/Label", "/demoCompleta/Label", "/opciones/Label",
            "/deleteButton/deleteLabel", "/copyButton/copyLabel", "/mensaje", "/pressCartel", "/SEGURO", "/selectGame", "/seguroPartida" })
            Make(ui + label, typeof(Texto));
        // Objects runs after the explicit assignments, so _continuar, SI, NO and the other fields
        // already set are skipped; it makes the profile, playerNum and back-button objects that
        // ProfileMenu.Build later turns into buttons at the same paths.
        Objects(logic, ui, "spinWheel", "backButton1", "backButton2", "backButton3", "deleteButton", "copyButton", "whatPartida",
            "seguroPartida", "whatPartidaCopiar", "dondePartida", "windowBack", "playerNum1", "playerNum2", "playerNum3",
            "howManyPlayers", "profile1", "profile2", "profile3", "selectGame", "pressCartel", "selector", "bombaRIGHT", "bombaLEFT", "bombaUP", "bombaDOWM", "_panelMainScreen", "_panelMainScreen2",
            "_continuar", "_reiniciar", "_salir", "_pausa", "_logoMENU", "_transparentBackground", "mensaje", "sol1", "sol2",
            "sol3", "recordFinal", "emptySonido", "rio", "SI", "NO", "SEGURO", "mainScreen", "demoRapida", "demoCompleta",
            "opciones", "player1", "player2", "player3", "emptyPlayer");
        // The dialogs wait hidden until the code shows them.
        foreach (GameObject dialog in new[] { logic.SI, logic.NO, logic.SEGURO, logic.seguroPartida, logic.whatPartida,
            logic.whatPartidaCopiar, logic.dondePartida, logic.windowBack, logic._pausa })
            dialog.SetActive(false);
        // sol1 to sol3 come from Objects as bare objects, so each gets its renderer here.
        foreach (GameObject sol in new[] { logic.sol1, logic.sol2, logic.sol3 })
            sol.AddComponent<MeshRenderer>();
        // Four bomb indicators, Bomba1 to Bomba4, go into the fields bombaM1 to bombaM4; Hud reads
        // those fields, so this loop must run first.
        for (int i = 1; i <= 4; i++)
        {
            // Get adds the BombIndicator to the object that Make created with its extra component.
            BombIndicator indicator = Get<BombIndicator>(Make(ui + "/Bomba" + i, typeof(BombIndicatorExtra)));
            indicator.fondo = Make(ui + "/Bomba" + i + "/Fondo", typeof(BombIndicatorExtra));
            indicator.bar = Make(ui + "/Bomba" + i + "/Bar", typeof(BombIndicatorExtra), typeof(UISprite));
            indicator.flecha = Make(ui + "/Bomba" + i + "/Flecha", typeof(MeshRenderer));
            logic.GetType().GetField("bombaM" + i).SetValue(logic, indicator.gameObject);
        }
        // Runs after Objects, so Button reuses the profile and player objects that GameLogic
        // already holds.
        ProfileMenu.Build(logic, camera, ui);
        Hud(logic);
        MedallaControl medalla = Make("/HUD/Medalla", typeof(Camera), typeof(AudioSource)).AddComponent<MedallaControl>();
        foreach (string name in new[] { "oro", "plata", "bronce", "luz" })
            typeof(MedallaControl).GetField(name).SetValue(medalla, Make("/HUD/Medalla/" + name, typeof(Animation)));
        // The record alarm waits hidden until showAlarm turns it on.
        Art(Make(ui + "/recordFinal", typeof(AudioSource), typeof(Texto)).AddComponent<RecordFinal>());
        // This is the object that Objects put in logic.recordFinal, so hiding it also hides the
        // RecordFinal just added.
        logic.recordFinal.SetActive(false);
        OptionsMenu.Build();
        LevelLoader loader = camera.AddComponent<LevelLoader>();
        Art(loader);
        // The sky cylinder has no day and night component; the three hill layers get one through
        // Scenery.
        loader.cieloCilindro = Make("/CieloCilindro", typeof(MeshRenderer));
        loader.colinas = Scenery("/Colinas");
        loader.colinasAbajo = Scenery("/ColinasAbajo");
        loader.colinasC = Scenery("/ColinasC");
        camera.AddComponent<SmoothFollow2D>();
        camera.AddComponent<Informe>();
        camera.AddComponent<InformeGA>();
        // CameraM is switched off only now, because Hud finds it by path, and GameObject.Find
        // returns only active objects.
        cameraM.SetActive(false);
    }

    // The two panels of the in-game HUD: lives and character markers on the left, suns and record on the right.
    static void Hud(GameLogic logic)
    {
        string left = "/HUD/MainHUD/Camera/AnchorIzq/PanelIzq", right = "/HUD/MainHUD/Camera/AnchorDer/PanelDer";
        // Each panel gets its CheckPlaying through Get, and Art fills its empty art fields.
        CheckPlaying izq = Get<CheckPlaying>(Make(left));
        CheckPlaying der = Get<CheckPlaying>(Make(right));
        Art(izq);
        Art(der);
        izq.labelVidas = Make(left + "/Vidas/labelVidas", typeof(Texto), typeof(Animation), typeof(AudioSource), typeof(MarcadorPersonaje), typeof(MarcadorExtra));
        // The label holds the lives a game starts with; CheckPlaying sets it when the count changes.
        izq.labelVidas.GetComponent<Texto>().text = "x5";
        foreach (string boton in new[] { "botonPenguin", "botonRabbit", "botonTurtle", "botonEva" })
            izq.GetType().GetField(boton).SetValue(izq, Make(left + "/Marcadores/" + boton, typeof(MarcadorPersonaje), typeof(MarcadorExtra)));
        // Runs after the four marker fields are filled.
        Prefabs.Markers(izq);
        der.sol = Make(right + "/Soles/sol");
        der.labelSoles = Make(right + "/Soles/labelSoles", typeof(Texto), typeof(Animation));
        der.labelRecord = Make(right + "/Record/labelRecord", typeof(Texto));
        der.labelPuntos = Make(right + "/Record/labelPuntos", typeof(Texto), typeof(MarcadorPersonaje), typeof(MarcadorExtra));
        der.labelPuntos.GetComponent<Texto>().tipo = TipoTexto.HUDPuntos;
        der.sol1 = Make(right + "/Soles/sol1", typeof(MeshRenderer), typeof(MarcadorPersonaje), typeof(MarcadorExtra));
        der.sol2 = Make(right + "/Soles/sol2", typeof(MeshRenderer), typeof(MarcadorPersonaje), typeof(MarcadorExtra));
        der.sol3 = Make(right + "/Soles/sol3", typeof(MeshRenderer), typeof(MarcadorPersonaje), typeof(MarcadorExtra));
        // Both panels end up with the left panel's lives label and the right panel's sun, so each
        // can reach either one.
        foreach (CheckPlaying panel in new[] { izq, der })
        {
            // Found while CameraM is still active; MenuMain switches it off at its end.
            panel.cameraM = GameObject.Find("/CameraM");
            panel.labelVidas = izq.labelVidas;
            panel.sol = der.sol;
        }
        for (int i = 1; i <= 4; i++)
        {
            // Reads the indicators that MenuMain stored in bombaM1 to bombaM4 and gives each the
            // shared lives label and sun.
            BombIndicator indicator = ((GameObject)logic.GetType().GetField("bombaM" + i).GetValue(logic)).GetComponent<BombIndicator>();
            indicator.labelVidas = izq.labelVidas;
            indicator.sol = der.sol;
        }
    }

    /// <summary>
    /// Level1 expects the menu's /Camera with its GameLogic to still be in the scene; without it,
    /// Find returns null and the GetComponent call throws.
    /// </summary>
    static void Level1()
    {
        Make("/Misterios", typeof(Misterio));
        // The map's three character markers are passed to GameLogic as objects, and the map itself
        // goes to the SavingSystem instance.
        Mapa mapa = Map.Build();
        GameLogic logic = GameObject.Find("/Camera").GetComponent<GameLogic>();
        logic.conejoMapa = mapa.conejoMapa.gameObject;
        logic.penguinMapa = mapa.penguinMapa.gameObject;
        logic.tortugaMapa = mapa.tortugaMapa.gameObject;
        SavingSystem.Instance().mapa = mapa;
    }

    static void Title()
    {
        Make("/ISLA");
        Make("/SUIMONO_Module");
        Make("/SUIMONO_Surface");
        // The title camera is placed 40 units up and 60 back from the origin, with its CameraMapa
        // added before the move.
        Make("/cameraMapa", typeof(Camera), typeof(Animation), typeof(CameraMapa)).transform.position = new Vector3(0f, 40f, -60f);
    }
}
