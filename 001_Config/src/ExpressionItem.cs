/*
 * One selectable emoji cell. SetInfo picks a sprite named from the id and stores a callback, and a
 * tap forwards the id to that callback. Dragging over or out toggles a highlight, which is also
 * cleared whenever the item is disabled.
 */
using UnityEngine;
using System;

public class ExpressionItem : BaseUIItem
{
    private UISprite Expression;

    private GameObject IsSelect;

    private MyUIButtonListener mButton;

    private UIReference r;

    private int id;

    private Action<int> ClickAction;

    public override void Awake()
    {
        base.Awake();
        if (r == null)
        {
            r = GetComponent<UIReference>();
            Expression = r.ObjectList[0].GetComponent<UISprite>();
            mButton     = r.ObjectList[0].AddMissingComponent<MyUIButtonListener>();
            mButton.onClick = ItemClick;
            mButton.onDragOver = DragOver;
            mButton.onDragOut = DragOut;
            IsSelect = r.ObjectList[1];
        }
    }

    public void SetInfo(Action<int> action,int id)
    {
        this.id = id;
        Expression.spriteName = "bq_" + id;
        ClickAction = action;

    }

    void ItemClick(GameObject obj)
    {
        // Id 0 counts as unset, so taps before SetInfo do nothing.
        if (id == 0)
        {
            return;
        }
        if (ClickAction != null)
        {
            ClickAction((int)id);
        }
    }

    private void OnDisable()
    {
        IsSelect.SetActive(false);
    }

    void DragOver(GameObject obj)
    {
        IsSelect.SetActive(true);
    }

    void DragOut(GameObject obj)
    {
        IsSelect.SetActive(false);
    }
}
