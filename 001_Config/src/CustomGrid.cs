/*
 * Shows a long data list in a scroll view using only m_maxLine row objects. Start sizes and
 * creates the rows. AddItem, AddItems, RemoveItem and Clear change the data, rebind the rows
 * through Validate and reset the scroll bounds. While scrolling, Update calls Validate2, which
 * moves an edge row to the other end and rebinds it. Row index i always sits at y = -i *
 * m_cellHeight.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CustomGrid : UIWidgetContainer
{
	public GameObject Item;

	public int m_cellHeight = 60;

	public int m_cellWidth = 700;

	float m_height = 0;

	int m_maxLine;

	List<BaseItem> m_cellList;

    CustomScrollView mDrag;

    /// <summary>
    /// Scroll position at the last refresh. After a bounds change, -2 makes the next frame count as
    /// movement unless the position is within 0.1 of -2.
    /// </summary>
    float lastY = -2;

	//存放数据
	List<BaseItemData> m_listData;

    Vector3 defaultVec;

	void Awake()
	{
		m_listData = new List<BaseItemData>();
	}

	void Start()
	{
        defaultVec = new Vector3(0, m_cellHeight, 0);

        mDrag = NGUITools.FindInParents<CustomScrollView>(gameObject);
        // The row count covers the visible height plus one spare row; for example, height 300 and
        // cell 60 give 5 + 1 = 6 rows.
        m_height = mDrag.panel.height;
        //静态数据
        m_maxLine = Mathf.CeilToInt(m_height / m_cellHeight) + 1;

		m_cellList = new List<BaseItem>();

		// Validate indexes m_cellList, so data calls rely on Start having created the rows.
		CreateItem();
	}

	void Update()
	{
		// Only moves over 0.1 units count, and the signed change tells Validate2 the direction.
		if (m_listData.Count > 0) {
			if (Mathf.Abs(mDrag.transform.localPosition.y - lastY) > 0.1f)
			{
				Validate2(mDrag.transform.localPosition.y - lastY);
				lastY = mDrag.transform.localPosition.y;
			}
		}
	}

	/// <summary>
	/// The bounds run from the grid's own position down count rows, and the scroll view clamps
	/// dragging to them. Example: grid y 0 and 10 rows of 60 put the center at y -600, and
	/// encapsulating y 0 makes the box span about 600 units.
	/// </summary>
	void UpdateBounds(int count)
	{
		Vector3 center = new Vector3 ();
		center.x = -transform.localPosition.x;
		center.y = transform.localPosition.y - count * m_cellHeight;
		center.z = transform.localPosition.z;

        Bounds bounds = new Bounds(center, Vector3.one);
		bounds.Encapsulate(transform.localPosition);
        mDrag.bounds = bounds;
		mDrag.UpdateScrollbars(true);
        mDrag.TotalItemHeight = count * m_cellHeight;
        mDrag.RestrictWithinBounds(true);
        lastY = -2;
	}

    /// <summary>
    /// 增加数据列表
    /// </summary>
    /// <param name="items"></param>
    public void AddItems(List<BaseItemData> items)
    {
        m_listData.AddRange(items);
        Validate();
        UpdateBounds(m_listData.Count);
    }

	public void Clear()
	{
		m_listData.Clear();
		Validate();
		UpdateBounds(m_listData.Count);
	}

    /// <summary>
    /// 增加数据
    /// </summary>
    /// <param name="name"></param>
    public void AddItem(BaseItemData name)
	{
		m_listData.Add(name);
        // Past m_maxLine items every row is already bound, so later items are bound by Validate2
        // as the list scrolls.
        if (m_listData.Count <= m_maxLine )
        {
            Validate();
        }
        UpdateBounds(m_listData.Count);
	}

    /// <summary>
    /// 移除数据
    /// </summary>
    /// <param name="name"></param>
    public void RemoveItem(BaseItemData name)
	{
		m_listData.Remove(name);
		Validate();
		UpdateBounds(m_listData.Count);
	}

    /// <summary>
    /// 拉动,刷新显示
    /// </summary>
	void Validate()
	{
		// Full rebind: the first visible index comes from the panel offset, and each row is either
		// bound to a data index or hidden and parked at defaultVec. Example: offset 130 with cell
		// 60 gives begin 2, so the rows show items 2 to 7 when that many exist.
		Vector3 pos = mDrag.panel.transform.localPosition;

		float offsetY = Mathf.Max(pos.y, 0);
        int beginIndex = Mathf.FloorToInt(offsetY / m_cellHeight);
        int endIndex = Mathf.Min(m_listData.Count, beginIndex + m_maxLine);

		BaseItem item;
		int count = 0;
        for (int i = beginIndex; i < beginIndex + m_maxLine; i++)
        {
			item = m_cellList[count];

            if (i < endIndex)
            {
                item.gameObject.SetActive(true);
                item.Data = m_listData[i];
                item.Index = i;
                item.transform.localPosition = new Vector3(0, i * -m_cellHeight, 0);
            }
            else
            {
                item.Data =null;
                item.transform.localPosition = defaultVec;
                item.gameObject.SetActive(false);
            }
			count ++;
		}
	}

    /// <summary>
    /// 拉动,增量式刷新
    /// </summary>
    /// <param name="offset"></param>
	void Validate2(float offset)
	{
        Vector3 paenl = mDrag.panel.transform.localPosition;
        Vector3 grid = m_cellList[0].transform.localPosition;
        Vector3 v = paenl + grid;

        float offsetY = -v.y;

        int beginIndex = 0;
        // Scrolling up truncates toward zero, while scrolling down adds one cell before rounding
        // down, so the two directions trigger at different points.
        if(offset>0)
        {
            beginIndex = (int)(offsetY / m_cellHeight);
        } else
        {
            beginIndex = Mathf.FloorToInt((offsetY + m_cellHeight) / m_cellHeight);
        }
        

        int endIndex = beginIndex + m_maxLine;
       
        BaseItem item;
        // The first row is more than a cell above the top, so it moves to the bottom, m_maxLine
        // rows lower, and takes the index m_maxLine ahead if that index exists. At most one row
        // moves per direction per frame. Example: cell 60, 6 rows, first row index 2 at y -120,
        // panel y 185: offsetY is -65 and begin is -1, so the row becomes index 8 at y -480.
        if (beginIndex < 0)
        {
            item = m_cellList[0];
            if (item.Index + m_maxLine < m_listData.Count)
            {
                m_cellList.RemoveAt(0);
                m_cellList.Add(item);
                item.Index += m_maxLine;
                item.Data = m_listData[item.Index];
                item.transform.localPosition = item.transform.localPosition - Vector3.up * m_cellHeight * m_maxLine;
            }
        }

        // endIndex exceeds m_maxLine only when beginIndex is positive, meaning the first row has
        // come down into view. The last row then moves to the top and takes the index m_maxLine
        // behind, if that index is not negative.
        if (endIndex > m_maxLine)
        {
            item = m_cellList[m_maxLine - 1];
            if (item.Index - m_maxLine >= 0)
            {
                m_cellList.RemoveAt(m_maxLine - 1);
                m_cellList.Insert(0, item);
                item.Index -= m_maxLine;
                item.Data = m_listData[item.Index];
                item.transform.localPosition = item.transform.localPosition + Vector3.up * m_cellHeight * m_maxLine;
            }
        }
	}

    /// <summary>
    /// 创建多个Item放到list中
    /// </summary>
	private void CreateItem()
    {
        // The Item template must carry a BaseItem component; each clone starts hidden and is named
        // by its slot.
        for (int i = 0; i < m_maxLine; i++)
        {
            GameObject go = (GameObject)GameObject.Instantiate(Item);
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.SetActive(false);
            go.name = "Item" + i;
            BaseItem bm = go.GetComponent<BaseItem>();
            bm.Init();
            bm.Index = i;
            m_cellList.Add(bm);
        }
    }
}
