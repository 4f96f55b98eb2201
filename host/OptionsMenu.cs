// The options screen of the MenuMain scene: its two panels and the option widgets, each a menu element with a
// collider, wired as the scene wired them; and the camera image effects that the quality level switches.
using UnityEngine;

public static class OptionsMenu
{
    const string Anchor = "/Options/Panel1/CameraFront/Anchor";

    public static void Build()
    {
        GameObject root = Scenes.Make("/Options");
        Options options = Scenes.Get<Options>(root);
        options.panel1 = Scenes.Make("/Options/Panel1");
        Scenes.Make(Anchor);
        options.panelFondo = Scenes.Make("/Options/PanelFondo");
        Scenes.Button(Anchor + "/botonCancelar", root, "Cancel");
        Scenes.Button(Anchor + "/botonReset", root, "Reset");
        Scenes.Button(Anchor + "/botonAplicar", root, "Aplicar");
        string[] names = { "vSyncGO", "fullScreenGO", "resolutionGO", "qualityGO", "languageGO", "musicGO", "fxGO", "reiniciarGO",
            "botonCancelar", "botonControles", "botonReset", "botonAplicar" };
        foreach (string name in names)
        {
            // The resolution sits in a group of its own, which the options screen moves to fit the language.
            GameObject go = Scenes.Make(Anchor + (name == "resolutionGO" ? "/Resolucion/" : "/") + name);
            Scenes.Get<BoxCollider>(go);
            Scenes.Get<MenuElement>(go).rootMenu = options;
            // Every stop of the menu lights up when the selector is on it, as NGUI's button does.
            if (name != "reiniciarGO") Scenes.Get<UIButton>(go);
            options.GetType().GetField(name).SetValue(options, go);
        }
        Checkbox(options.vSyncGO, root, "SetVSync");
        Checkbox(options.fullScreenGO, root, "SetFullScreen");
        List<UIResolutionList>(options.resolutionGO);
        List<UIQualityList>(options.qualityGO);
        List<UILanguageList>(options.languageGO);
        Slider(options.musicGO, root, "SetMusicVolume");
        Slider(options.fxGO, root, "SetFXVolume");
        // Resolution with full screen to its right, then one option a row, then the buttons; reiniciarGO, under the
        // language, is no stop: nothing in the code answers it.
        Link(false, options.resolutionGO, options.vSyncGO, options.qualityGO, options.musicGO, options.fxGO, options.languageGO, options.botonAplicar);
        Link(true, options.resolutionGO, options.fullScreenGO);
        Link(true, options.botonCancelar, options.botonControles, options.botonReset, options.botonAplicar);
        options.fullScreenGO.GetComponent<MenuElement>().elementoAbajo = options.vSyncGO;
        foreach (GameObject go in new[] { options.botonCancelar, options.botonControles, options.botonReset })
            go.GetComponent<MenuElement>().elementoArriba = options.languageGO;
        options.defaultElement = options.languageGO;
        Scenes.Get<FastBloom>(Scenes.Make("/Camera/CameraBackground"));
        Scenes.Get<DepthOfFieldScatter>(Scenes.Make("/Camera"));
    }

    static void Checkbox(GameObject go, GameObject receiver, string function)
    {
        UICheckbox checkbox = Scenes.Get<UICheckbox>(go);
        checkbox.eventReceiver = receiver;
        checkbox.functionName = function;
    }

    static void Slider(GameObject go, GameObject receiver, string function)
    {
        UISlider slider = Scenes.Get<UISlider>(go);
        slider.eventReceiver = receiver;
        slider.functionName = function;
    }

    static void List<T>(GameObject go) where T : UIOptionList
    {
        GameObject label = new GameObject("Label", typeof(Texto));
        label.transform.parent = go.transform;
        label.transform.localPosition = Vector3.zero;
        Scenes.Get<T>(go).label = label;
    }

    // Neighbours in a row (left and right) or a column (up and down), in order.
    static void Link(bool row, params GameObject[] line)
    {
        for (int i = 1; i < line.Length; i++)
        {
            MenuElement before = line[i - 1].GetComponent<MenuElement>(), after = line[i].GetComponent<MenuElement>();
            if (row) { before.elementoDerecha = line[i]; after.elementoIzquierda = line[i - 1]; }
            else { before.elementoAbajo = line[i]; after.elementoArriba = line[i - 1]; }
        }
    }
}
