using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for objects that may be inactive or gone when the coroutine has to go on. The
/// first use puts the runner on a GameObject of its own that outlives scene loads.
/// </summary>
public class CoroutineRunner : MonoBehaviour
{
    static CoroutineRunner instance;

    public static CoroutineRunner Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("CoroutineRunner");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<CoroutineRunner>();
            }
            return instance;
        }
    }

    public Coroutine StartCoroutineRunner(IEnumerator routine)
    {
        return StartCoroutine(routine);
    }
}
