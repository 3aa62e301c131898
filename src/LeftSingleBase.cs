/*
 * Base for left panels that MenuListManger shows one at a time by toggling active state.
 */
using UnityEngine;

public class LeftSingleBase : MonoBehaviour {
    public virtual void Init()
    {
    }
    public virtual void Open() 
    {
        this.gameObject.SetActive(true);
    }
    public virtual void Close() 
    {
        this.gameObject.SetActive(false);
    }
}
