using GaiaDrawingEnginee.Attachment;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attaches a DoubleFaceAttachment plan object to its scene object.
/// </summary>
public class DoubleFaceAttachmentData : MonoBehaviour

{

    [HideInInspector]
    public DoubleFaceAttachment myDoubleFaceAttachment;
    // Use this for initialization
    void Start()
    {




    }

    // Update is called once per frame
    void Update()
    {

    }



}
