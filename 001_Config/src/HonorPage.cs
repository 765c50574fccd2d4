/*
 * Shows a horizontally scrolling row of season honor cards for either the local player or another
 * player, chosen by IsSelf before Open. Open calls Initialize, which clears the old cards, clones
 * a hidden prototype once per honor entry, spaces the clones 360 units apart and sets up a page
 * indicator at three cards per page. From drag start until the scroll view stops, Update keeps the
 * indicator in step with the clip offset.
 */
using UnityEngine;

public class HonorPage : BaseUIPanel {
	private Transform transRoot;
	private Transform transPrototype;
	private UIPageIndicator uiPageIndicator;
	private UIScrollView uiScrollView;
	/// <summary>
	/// True from a drag start until the scroll view stops; gates IndicatePage in Update.
	/// </summary>
	private bool m_flag;
	private bool m_isSelf;
	private UILabel m_lbEmpty;

	/// <summary>
	/// Set in Awake, so it refers to the page that woke last.
	/// </summary>
	public static HonorPage instance = null;

	public bool IsSelf
	{
		get { return m_isSelf; }
		set { m_isSelf = value; }
	}

	private void Awake()
	{
		base.Awake();
		instance = this;
		transRoot = transform.Find("ScrollView/Root");
		transPrototype = transform.Find("ScrollView/Prototype");
		uiPageIndicator = transform.Find("UIPageIndicator").gameObject.AddComponent<UIPageIndicator>();
		uiScrollView = transform.Find("ScrollView").GetComponent<UIScrollView>();
		// Subscribed here and removed in OnDestroy.
		uiScrollView.onDragStarted += onDragStarted;
		uiScrollView.onStoppedMoving += onStoppedMoving;

        m_lbEmpty = transform.Find("Empty").GetComponent<UILabel>();
	}

	private void onDragStarted()
	{
		m_flag = true;
	}

	private void onStoppedMoving()
	{
		m_flag = false;
	}

	private void Update()
	{
		if (m_flag)
		{
			IndicatePage();
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		Destroy();
	}

	private void Destroy()
	{
		uiScrollView.onDragStarted -= onDragStarted;
		uiScrollView.onStoppedMoving -= onStoppedMoving;
	}

	public void Initialize()
	{
        // IsSelf selects the data source, so it must be set before Open.
        usercmd.RetHonorList h = m_isSelf ? UINetData.Instance.Honor : UINetData.Instance.OtherHonor;
        usercmd.RetHonorList.HonorUser[] arr = h.Honors.ToArray();

        HonorItemInfo[] itemTextures = new HonorItemInfo[arr.Length];
        for (int i = 0; i < arr.Length; i++)
        {
            var it = arr[i];
            HonorItemInfo item = new HonorItemInfo();
            item.Season = it.Season;
            item.Medal = it.Medal;
            item.Level = it.Level;
            item.Score = it.Scores;
            item.Rank = it.Rank;

            itemTextures[i] = item;
        }
		// The count is taken first; Destroy removes objects only at the end of the frame, so the
		// indices stay valid during the loop.
		for (int i = transRoot.childCount, j = 0; j < i; j++)
		{
			Destroy(transRoot.GetChild(j).gameObject);
		}
		for (int i = 0; i < itemTextures.Length; i++)
		{
			HonorItemInfo item = itemTextures[i];

			GameObject newObj = Instantiate(transPrototype.gameObject) as GameObject;
			newObj.SetActive(true);
			newObj.AddComponent<UIWidget>(); // Work Around
			Transform newTrans = newObj.transform;
			newTrans.parent = transRoot;
			// Card i sits at x = 360 × i: 0, 360, 720 and so on.
			newTrans.localPosition = Vector3.right * 360.0f * i;
			newTrans.localRotation = Quaternion.identity;
			newTrans.localScale = Vector3.one;

			UIHonorItemController uiHonorItemController = newObj.AddComponent<UIHonorItemController>();
            uiHonorItemController.Initialize(item);
		}

		// 调节ScrollView pivot到指定位置
		if (itemTextures.Length > 3)
		{
			// More than three cards are pinned top-left so scrolling starts at the first card;
			// three or fewer are centered.
			uiScrollView.contentPivot = UIWidget.Pivot.TopLeft;
		}
		else
		{
			uiScrollView.contentPivot = UIWidget.Pivot.Top;
		}

		// 重置ScrollView的位置
		uiScrollView.ResetPosition();

		// Ceiling of count / 3: 7 cards give 3 pages, 3 give 1, and 0 give 0.
		int countPage = (itemTextures.Length + 2 ) / 3;
		uiPageIndicator.Initialize(countPage, 0);
		IndicatePage();

        m_lbEmpty.enabled = itemTextures.Length == 0;
	}

    public override void Open()
    {
        base.Open();
        Initialize();
    }

	private void IndicatePage()
	{
		float clipOffsetX = uiScrollView.GetComponent<UIPanel>().clipOffset.x;
		// The page is the clip offset x divided by 1000 and truncated: 1500 gives page 1, and any
		// negative offset gives page 0.
		float pageFloat = clipOffsetX / 1000.0f;
		if( pageFloat < 0.0f )
		{
			uiPageIndicator.Set(0);
		}
		else
		{
			uiPageIndicator.Set((int)pageFloat);
		}
	}

	/// <summary>
	/// Values copied from each HonorUser and passed to UIHonorItemController.Initialize.
	/// </summary>
	public class HonorItemInfo
	{
		private uint m_season;
		private uint m_ranking;
		private uint m_level;
		private uint m_rank;

		public uint Season { get; set; }
		// 场次奖章
		public uint Medal { get; set; }
		// 等级
		public uint Level { get; set; }
		// 分数
		public uint Score { get; set; }
		// 排名
		public uint Rank { get; set; }
	}
}
