/*
 * Finds its two buttons by child path and wires them to group actions in CSencesController; each
 * button closes the panel after its call.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombinePanel : UIBase
{
    Button completBtn, desBtn;

    public override void Init()
    {
        completBtn = transform.Find("bottom/completeBtn").GetComponent<Button>();
        // Confirming the group passes an empty string.
        completBtn.onClick.AddListener(() => { CSencesController.Instance.fnAddGroupOK(string.Empty); Close(); });

        desBtn = transform.Find("top/desBtn").GetComponent<Button>();
        desBtn.onClick.AddListener(() => { CSencesController.Instance.fnOpenOrCloseAddGroup("1"); Close(); });
    }
}
