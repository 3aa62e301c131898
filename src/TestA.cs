/*
 * Component with private speed 2 and an empty, overridable Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TestA : MonoBehaviour
{
    float rotationspeedget = 2.0f;

    public virtual void Start()
    {
    }

}
