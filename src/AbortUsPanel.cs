/*
 * Shows a fixed page in an embedded browser inside a closable panel and drives the shared loading
 * overlay from the browser's navigation state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;

public class AbortUsPanel : UIView
{
    public Button closeBtn;
    public Text txtNoRecords;
    public Browser brower;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        // IsLoadingRaw is checked on every navigation change, so the overlay opens when a load
        // starts and closes when it ends.
        brower.onNavStateChange += () =>
        {
            if (brower.IsLoadingRaw)
            {
                ZFTools.OpenLoadingPanel("正在加载，请稍后");
            }
            else
            {
                ZFTools.CloseLoadingPanel();
            }
        };
    }

    public override void Open()
    {
        base.Open();
        // Set on each Open, so every showing navigates to the page again.
        brower.Url = "http://app.example/about_us.html";
    }

    void SetUrl(string url)
    {
        brower.Url = url;
    }
}
