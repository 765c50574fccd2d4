// Stand-in for NGUI's UIDragScrollView: lets a drag on its object move the given scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
