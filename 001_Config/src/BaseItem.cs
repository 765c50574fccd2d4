/*
 * Abstract row component for the recycling grid: it holds the row's data index and payload, and
 * reports its cell size.
 */
using UnityEngine;

public abstract class BaseItem : MonoBehaviour
{
    public int Index;
    protected BaseItemData data;

    public virtual BaseItemData Data
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
        }
    }
    public abstract void Init();

    public abstract int GetCellWidth();

    public abstract int GetCellHeight();
}
