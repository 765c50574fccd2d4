/*
 * Base class for a vertical scroll list. Awake adds a CustomScrollView with momentum-and-spring
 * dragging and a CustomGrid on the child "Grid". The add, remove and clear calls forward to that
 * grid.
 */
using System.Collections.Generic;
using UnityEngine;


public class ScrollViewTool : MonoBehaviour
{
    protected CustomGrid _customGrid = null;

    void Awake()
    {
        CustomScrollView scrollView = this.gameObject.AddComponent<CustomScrollView>();
        scrollView.movement = CustomScrollView.Movement.Vertical;
        scrollView.dragEffect = CustomScrollView.DragEffect.MomentumAndSpring;
        scrollView.disableDragIfFits = false;
        _customGrid = NGUITools.AddMissingComponent<CustomGrid>(this.transform.Find("Grid").gameObject);
        AddItemScript();
    }
    /// <summary>
    /// Subclass hook called at the end of Awake, once _customGrid exists; it is empty here.
    /// </summary>
    public virtual void AddItemScript()
    {

    }
    void Start()
    {
        InitScript();
    }

    /// <summary>
    /// Subclass hook called from Start; it is empty here.
    /// </summary>
    public virtual void InitScript()
    {
    }
    public void AddItems(List<BaseItemData> items)
    {
        _customGrid.AddItems(items);
    }

    public void Clear()
    {
        _customGrid.Clear();
    }
    public virtual void AddItem(BaseItemData itemData)
    {
        _customGrid.AddItem(itemData);
    }

    public virtual void RemoveItem(BaseItemData itemData)
    {
        _customGrid.RemoveItem(itemData);
    }
}
