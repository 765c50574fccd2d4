using UnityEngine;

// The ranking list of RankPanel: a recycled list whose rows are RankUserUIItem (row template "Grid/Item").
public class RankScrollViewTool : ScrollViewTool
{
    public override void AddItemScript()
    {
        GameObject item = transform.Find("Grid/Item").gameObject;
        NGUITools.AddMissingComponent<RankUserUIItem>(item);
        item.SetActive(false);
        _customGrid.Item = item;
    }
}
