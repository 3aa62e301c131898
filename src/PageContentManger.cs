using System;
using UnityEngine;

/// <summary>
/// Page bar of a paged list: the UIPage buttons under it show page numbers around the current
/// page, a "..." button that opens the page jump, and the last page. Choosing a page marks its
/// button and raises OnUpdateIndex with the page number.
/// </summary>
public class PageContentManger : MonoBehaviour
{
    public const string JumpText = "...";

    public static PageContentManger Instance { get; private set; }

    public event Action<int> OnUpdateIndex;

    public int maxPageIndex;

    int currentIndex = 1;
    UIPage[] pages;

    void Awake()
    {
        Instance = this;
        pages = GetComponentsInChildren<UIPage>(true);
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    /// <summary>
    /// Starts the bar over for a list of max pages, on page 1.
    /// </summary>
    public void InitMax(int max)
    {
        maxPageIndex = max;
        currentIndex = 1;
        Refresh();
    }

    public UIPage FindUIPageWithText(string number)
    {
        foreach (UIPage page in pages)
        {
            if (page.gameObject.activeSelf && page.GetText.text == number) return page;
        }
        return null;
    }

    /// <summary>
    /// Selects the page whose button go is.
    /// </summary>
    public void ActivatUIPageImage(GameObject go)
    {
        UIPage page = go.GetComponent<UIPage>();
        int index;
        if (page != null && int.TryParse(page.GetText.text, out index)) Select(index);
    }

    /// <summary>
    /// Selects the page typed in the page jump.
    /// </summary>
    public void UpdateJumpNumber(string number)
    {
        int index;
        if (int.TryParse(number, out index)) Select(index);
    }

    void Select(int index)
    {
        currentIndex = System.Math.Max(1, System.Math.Min(index, maxPageIndex));
        Refresh();
        if (OnUpdateIndex != null) OnUpdateIndex(currentIndex);
    }

    void Refresh()
    {
        int slots = pages.Length;
        int run = maxPageIndex <= slots ? maxPageIndex : slots - 2;
        int start = maxPageIndex <= slots ? 1 : System.Math.Max(1, System.Math.Min(currentIndex - run / 2, maxPageIndex - run));
        for (int i = 0; i < slots; i++)
        {
            string label = null;
            if (i < run) label = (start + i).ToString();
            else if (maxPageIndex > slots && i == slots - 2) label = JumpText;
            else if (maxPageIndex > slots && i == slots - 1) label = maxPageIndex.ToString();
            pages[i].gameObject.SetActive(label != null);
            if (label == null) continue;
            pages[i].GetText.text = label;
            pages[i].GetImage.gameObject.SetActive(label == currentIndex.ToString());
        }
    }
}
