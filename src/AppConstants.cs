using System;

[Serializable]
public class AppConstants
{
    // Scenes that Loader2 loads, and the bundles they come with.
    public static string MENUMAIN_LEVEL = "MenuMain";
    public static string LEVEL1_LEVEL = "Level1";
    public static string ONLYBOMBS_LEVEL = "OnlyBombs";
    public static string NONE_BUNDLE = "";
    public static string ONLYBOMBS_BUNDLE = "onlybombs.unity3d";
}
