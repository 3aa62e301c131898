/*
 * On Awake, sets loading state "1", marks the layout scene as loaded from Scene1, logs, and loads
 * Scene_HouseLayout.
 */
using UnityEngine;
using Application = UnityEngine.Application;

using System.Windows.Forms; 

public class Scene1Script : MonoBehaviour
{

    void Awake()
    {
        CUserInterface.fnSetLoading("1");  
        ShareMethods.isLoadedLevelFromScene1 = true;  
        ShareMethods.shareMethods.AddLogStrMessage("Secne1 Awake"); 
        Application.LoadLevel("Scene_HouseLayout");
    }

    void Start()
    {
    }
}
