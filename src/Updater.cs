/*
 * Keeps one persistent Updater object and, each frame, passes Time.deltaTime to every callback
 * registered with AddFun until RemoveFun takes it out.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class Updater : MonoBehaviour
{
    private static Updater instance;

    public static Updater Instance
    {
        get
        {
            // First access creates the object and keeps it across scene loads.
            if (instance == null)
            {
                GameObject gameObject = new GameObject("Updater");
                instance = gameObject.AddComponent<Updater>();
                DontDestroyOnLoad(gameObject);
            }
            
            return instance;
        }
    }
    
    private Action<float> OnUpdate;

    void Update()
    {
        OnUpdate?.Invoke(Time.deltaTime);
    }


    public void AddFun(Action<float> callback)
    {
        OnUpdate += callback;
    }

    public void RemoveFun(Action<float> callback)
    {
        OnUpdate -= callback;
    }
}
