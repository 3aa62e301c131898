/*
 * Base panel: Open and Close toggle the GameObject, and UIManger calls the empty Init hook once
 * per panel in Awake.
 */
using UnityEngine;

public class UIView:MonoBehaviour 
{

    protected virtual void Awake(){}

    protected virtual void Start(){}

    public virtual void Open()
    {

        this.gameObject.SetActive(true);
    }

    public virtual void Init() {    }

    public virtual void Close()
    {

        this.gameObject.SetActive(false);
    }
}
