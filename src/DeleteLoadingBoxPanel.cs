/*
 * Confirmation popup for deleting the loading box. Delete forwards to CSencesController and
 * closes, while close only dismisses the popup.
 */
using UnityEngine.UI;

public class DeleteLoadingBoxPanel : UIBase
{
    public Button delBtn;
    public Button closeBtn;
    public override void Init()
    {
        // Set once in Init, so the panel is always treated as a popup.
        IsPopup = true;
        delBtn.onClick.AddListener(() =>
        {
            CSencesController.Instance.DeleteLoadingBoxToU3d();
            Close();
        });
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }
}
