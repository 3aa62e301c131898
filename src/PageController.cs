/*
 * Pages through a 1-based page range with previous and next buttons. Every assignment to the
 * current page passes through CaculateValue. That hides the previous button at page 1 or below,
 * hides the next button at the last page or beyond, and hides both when there is at most one page.
 * Button clicks clamp the page into range, then report it through PageChangCallBack.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PageController : MonoBehaviour
{
	[SerializeField]
	private Button m_PreviousBtn;

	[SerializeField]
	public Button m_NextBtn;

	private int pageCount;

	private int currentPage;

	public UnityAction<int> PageChangCallBack;

	public int m_PageCount
	{
		get
		{
			return this.pageCount;
		}
		private set
		{
			this.pageCount = value;
		}
	}

	public int m_CurrentPage
	{
		get
		{
			return this.currentPage;
		}
		private set
		{
			this.currentPage = value;
			this.CaculateValue(value);
		}
	}

	private void CaculateValue(int value)
	{
		if (this.m_PageCount <= 1)
		{
			this.SetState(false, false);
		}
		else if (value <= 1)
		{
			this.SetState(false, true);
		}
		else if (value >= this.m_PageCount)
		{
			this.SetState(true, false);
		}
		else
		{
			this.SetState(true, true);
		}
	}

	private void SetState(bool preState, bool nextState)
	{
		this.m_PreviousBtn.gameObject.SetActive(preState);
		this.m_NextBtn.gameObject.SetActive(nextState);
	}

	private void Awake()
	{
		this.m_PreviousBtn.onClick.AddListener(new UnityAction(this.PreviouseBtn));
		this.m_NextBtn.onClick.AddListener(new UnityAction(this.NextBtn));
	}

	private void PreviouseBtn()
	{
		// From page 2, 2 - 1 = 1 is not above 1, so the page becomes 1; page 0 also lands on 1
		// rather than going negative.
		if (this.m_CurrentPage - 1 <= 1)
		{
			this.m_CurrentPage = 1;
		}
		else
		{
			this.m_CurrentPage--;
		}
		if (this.PageChangCallBack != null)
		{
			this.PageChangCallBack(this.m_CurrentPage);
		}
	}

	private void NextBtn()
	{
		// From page 4 of 5, 4 + 1 >= 5, so the page is set to 5 and the next button hides.
		if (this.m_CurrentPage + 1 >= this.m_PageCount)
		{
			this.m_CurrentPage = this.m_PageCount;
		}
		else
		{
			this.m_CurrentPage++;
		}
		if (this.PageChangCallBack != null)
		{
			this.PageChangCallBack(this.m_CurrentPage);
		}
	}

	public void setMaxPageCount(int maxPageCount, int pageIndex)
	{
		// The count must be assigned first, because the page setter reads m_PageCount to decide
		// which buttons to show.
		this.m_PageCount = maxPageCount;
		this.m_CurrentPage = pageIndex;
	}

	public string GetPageCount
	{
		get
		{
			return string.Format("共{0}页", this.m_PageCount);
		}
	}

	public string GetCurrentPageByCount
	{
		get
		{
			return string.Format("{0}/{1}", this.m_CurrentPage, this.m_PageCount);
		}
	}
}
