/*
 * Makes a UI texture scratchable: a working copy of a cover image is drawn on the UITexture, and
 * dragging clears the alpha of pixels near the touch. SetInfo wires the image and a target widget,
 * and Init rebuilds the copy and works out which pixel rectangle the target covers. After each
 * drag, CheckPercent measures how much of that rectangle is transparent, and OnOk fires while it
 * is over half.
 */
using UnityEngine;
using System;

public class ScrapeOffTexture : MonoBehaviour
{
    public UIWidget BeScrapeWidget;
    public UITexture curUITexture;
    public Texture2D OriginTexture;
    public Texture2D curTexture;
    public int Total = 1;
    public Action OnOk;

    public int BeX;
    public int BeY;
    public int BeWidth;
    public int BeHeight;
    private Color[] colors;

    public void SetInfo(Texture2D origin, UIWidget bescrape)
    {
        curUITexture = GetComponent<UITexture>();
        OriginTexture = origin;
        BeScrapeWidget = bescrape;
        Init();
    }

    public void Init()
    {
        // A fresh ARGB32 copy is made so the original image keeps its pixels and each Init
        // restores a full cover.
        curTexture = new Texture2D(OriginTexture.width, OriginTexture.height, TextureFormat.ARGB32, false);
        curTexture.SetPixels(OriginTexture.GetPixels());
        curTexture.Apply();
        curUITexture.mainTexture = curTexture;
        colors = curTexture.GetPixels();
        getTexturePos(BeScrapeWidget.transform.localPosition.x, BeScrapeWidget.transform.localPosition.y, ref BeX, ref BeY);
        // Widget size is scaled into texture pixels, then cut at the texture edge: width 200 on a
        // 400-wide UITexture over 256 pixels gives 128, and with BeX 200 it is clamped to 256 -
        // 200 = 56.
        BeWidth = (int)(BeScrapeWidget.width * 1.0f / curUITexture.width * curTexture.width);
        BeWidth = Mathf.Clamp(BeWidth + BeX, 0, curTexture.width) - BeX;
        BeHeight = (int)(BeScrapeWidget.height * 1.0f / curUITexture.height * curTexture.height);
        BeHeight = Mathf.Clamp(BeHeight + BeY, 0, curTexture.height) - BeY;
        Total = BeWidth * BeHeight;

    }

    public void OnDrag(Vector2 delta)
    {
        // The touch is read from UICamera.currentTouch rather than from delta, then converted into
        // the UI root's local space.
        Vector3 temp = (UICenter.instance.SelfCamera.ScreenToWorldPoint(UICamera.currentTouch.pos)
                        - UICenter.instance.Root.position) / UICenter.instance.Root.parent.localScale.x;
        float u = (temp.x - transform.localPosition.x) / curUITexture.width;
        float v = (temp.y - transform.localPosition.y) / curUITexture.height;
        int px = (int)(u * curTexture.width);
        int py = (int)(v * curTexture.height);
        // Every pixel is tested, and those whose squared distance to (px, py) is under 100, that
        // is within 10 pixels, get alpha 0 in the row-major colour array.
        for (var j = 0; j < curTexture.width; j++)
        {
            for (var k = 0; k < curTexture.height; k++)
            {
                if ((j - px) * (j - px) + (k - py) * (k - py) < 100)
                {
                    colors[k * curTexture.width + j].a = 0;
                }
            }
        }
        curTexture.SetPixels(colors);
        curTexture.Apply();
        // The cleared share is checked after every drag, so OnOk repeats while the share stays
        // over 0.5 and the object is active.
        if (CheckPercent() > 0.5f && gameObject.activeInHierarchy && OnOk != null)
            OnOk();
    }


    public void getTexturePos(float ux, float uy, ref int tx, ref int ty)
    {
        var u = (ux - curUITexture.transform.localPosition.x) / curUITexture.width;
        var v = (uy - curUITexture.transform.localPosition.y) / curUITexture.height;
        // Out-of-range positions are pinned to the texture's edges.
        u = Mathf.Clamp01(u);
        v = Mathf.Clamp01(v);

        tx = (int)(u * curTexture.width);
        ty = (int)(v * curTexture.height);
    }

    public float CheckPercent()
    {
        float count = 0;
        for (int w = BeX; w < BeX + BeWidth; w++)
        {
            for (int h = BeY; h < BeY + BeHeight; h++)
            {
                int index = h * curTexture.width + w;
                // The length check skips indices past the end of the array; the result is cleared
                // pixels over Total, for example 3000 of 5000 giving 0.6.
                if (colors.Length > index && colors[index].a == 0)
                    count++;
            }
        }
        return count / Total;
    }
}
