// Stand-in for NGUI's UITexture: a widget showing a texture with a shader.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Shader shader;

    public override void MakePixelPerfect()
    {
        if (mainTexture != null) SetSize(mainTexture.width, mainTexture.height);
    }
}
