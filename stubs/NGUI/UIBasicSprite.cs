// Stand-in for NGUI's UIBasicSprite: the base of sprites and textures (fill amount).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}
