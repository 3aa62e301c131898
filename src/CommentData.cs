using GaiaDrawingEnginee.Attachment;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attaches a Comment plan object to its scene object.
/// </summary>
public class CommentData : MonoBehaviour
{

    [HideInInspector]
    public Comment myComment;
    // Use this for initialization
    void Start()
    {




    }

    // Update is called once per frame
    void Update()
    {

    }



}
