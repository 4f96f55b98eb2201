// The options screen of the MenuMain scene: its two panels and the option widgets, each a menu element with a
// collider, wired as the scene wired them.
using UnityEngine;

public static class OptionsMenu
{
    public static void Build()
    {
        string root = "/Options";
        Options options = Scenes.Get<Options>(Scenes.Make(root));
        options.panel1 = Scenes.Make(root + "/Panel1");
        Scenes.Make(root + "/Panel1/CameraFront/Anchor");
        options.panelFondo = Scenes.Make(root + "/PanelFondo");
        string[] names = { "vSyncGO", "fullScreenGO", "resolutionGO", "qualityGO", "languageGO", "musicGO", "fxGO", "reiniciarGO",
            "botonCancelar", "botonControles", "botonReset", "botonAplicar" };
        GameObject previous = null;
        foreach (string name in names)
        {
            GameObject go = Scenes.Make(root + "/Panel1/CameraFront/Anchor/" + name, typeof(BoxCollider));
            MenuElement element = go.AddComponent<MenuElement>();
            element.rootMenu = options;
            if (previous != null)
            {
                element.elementoArriba = previous;
                previous.GetComponent<MenuElement>().elementoAbajo = go;
            }
            options.GetType().GetField(name).SetValue(options, go);
            previous = go;
        }
        options.defaultElement = options.languageGO;
    }
}
