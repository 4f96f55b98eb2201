using System;
using UnityEngine;

[Serializable]
public class Manager
{
    [NonSerialized]
    static Manager _instance;

    public static Manager Instance()
    {
        if (_instance == null)
        {
            _instance = new Manager();
        }
        return _instance;
    }

    // The running MainScript, on the level camera that every scene shares.
    public virtual MainScript MainScript
    {
        get
        {
            return (MainScript)(GameObject.Find("/Camera").GetComponent(typeof(MainScript)));
        }
    }
}
