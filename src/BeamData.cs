using GaiaDrawingEnginee.Attachment;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attaches a Beam plan object to its scene object.
/// </summary>
public class BeamData : MonoBehaviour {

    [HideInInspector]
    public Beam myBeam;
    // Use this for initialization
    void Start () {




    }
	
    // Update is called once per frame
    void Update () {
	
    }



}
