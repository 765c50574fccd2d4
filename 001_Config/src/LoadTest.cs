/*
 * Draws a column of buttons each GUI pass that drive the shared DXLoad instance (capture, pick,
 * and crop a photo) and previews its current texture below them.
 */
using UnityEngine;

public class LoadTest : MonoBehaviour
{
    private string nameurl = string.Empty;

    void Start ()
    {
	
    }
	
    public void OnOk(Texture2D tex)
    {
        
    }

    public void OnGUI()
    {
        // Buttons are stacked downward in steps of 10% of screen height, each 12% of screen width
        // wide.
        if (GUI.Button(new Rect(0, 0, Screen.width*0.12f, Screen.height*0.1f), "拍照"))
        {
            DXLoad.instance.TakePhoto(OnOk);
        }
        if (GUI.Button(new Rect(0, Screen.height * 0.1f, Screen.width * 0.12f, Screen.height * 0.1f), "相册"))
        {
            DXLoad.instance.SelectPhoto(OnOk);
        }
        if (GUI.Button(new Rect(0, Screen.height * 0.2f, Screen.width * 0.12f, Screen.height * 0.1f), "上传"))
        {
           
        }
        if (GUI.Button(new Rect(0, Screen.height * 0.3f, Screen.width * 0.12f, Screen.height * 0.1f), "裁剪"))
        {
            // The crop callback replaces the shared texture, so later redraws preview the cropped
            // result.
            ClipTextureUIPanel.Show(DXLoad.instance.curTexture, (tex) =>
            {
                DXLoad.instance.curTexture = tex;
            });
        }
        if (GUI.Button(new Rect(0, Screen.height * 0.4f, Screen.width * 0.12f, Screen.height * 0.1f), "下载"))
        {

        }

        if (DXLoad.instance.curTexture != null)
        {
            // Height is 30% of the screen and width keeps the aspect ratio: on a 1000-pixel-high
            // screen, a 640×480 texture draws 400 wide and 300 tall.
            GUI.DrawTexture(new Rect(0, Screen.height *0.5f, Screen.height * 0.3f * DXLoad.instance.curTexture.width / DXLoad.instance.curTexture.height, Screen.height*0.3f),DXLoad.instance.curTexture);
        }
    }
}
