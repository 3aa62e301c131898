/*
 * Steps through a list of titled web pages in an embedded browser. InitTexture loads the first
 * page, and each close-button click advances CurrentIndex until it passes the last page and closes
 * the panel. The close button appears when the browser stops loading, or 2 seconds after Open
 * through a per-frame Updater callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;

public class ShowActivityPanel : UIView
{
    public Button closeBtn;

    public RawImage raw;

    public Text titleText;

    public Browser brower;


    public int CurrentIndex
    {
        get { return currentIndex; }
        private set
        {
            // Past the last page the panel closes instead of loading. Example: with 3 pages, a
            // click at index 2 sets 3, which is not below 3, so Close runs and the index stays 0.
            if (value < ActivityCout)
            {
                brower.Url = urlList[value];
                titleText.text = activityTitle[value];
            }
            else
            {
                Close();
                return;
            }
            currentIndex = value;
        }
    }

    int ActivityCout { get; set; }//活动数量

    List<string> urlList;

    List<string> activityTitle;

    float elpise;

    int currentIndex;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { CurrentIndex++; });
        // Hidden until loading finishes or the fallback timer fires, so a page cannot be skipped
        // mid-load.
        closeBtn.gameObject.SetActive(false);
        //浏览器加载状态变化时更新关闭按钮
        brower.onNavStateChange += () =>
        {
            closeBtn.gameObject.SetActive(!brower.IsLoadingRaw);

        };
        elpise = 0;
    }
    public override void Open()
    {
        base.Open();
        Updater.Instance.AddFun(UpdateBtnState);
    }
    /// <summary>
    /// 更新关闭按钮的状态
    /// </summary>
    void UpdateBtnState(float timer)
    {
        // Adds the value passed on each Updater call. At 2 or more it shows the button, resets the
        // total and unregisters itself, so it fires once per Open.
        elpise += timer;
        //防止加载网页一直在转圈
        if (elpise >= 2)
        {
            if (!closeBtn.gameObject.activeSelf)
            {
                closeBtn.gameObject.SetActive(true);
            }
            elpise = 0;
            Updater.Instance.RemoveFun(UpdateBtnState);
        }
    }

    public void InitTexture(List<string> urls, List<string> titles)
    {
        urlList = urls;
        activityTitle = titles;
        // Requires non-empty lists; index 0 is read directly. Titles must have at least as many
        // entries as urls.
        brower.Url = urls[0];
        titleText.text = titles[0];
        ActivityCout = urlList.Count;
    }
    public override void Close()
    {
        // Resets the backing field directly, so closing does not reload a page.
        currentIndex = 0;
        ActivityCout = 0;
        base.Close();
    }


}
