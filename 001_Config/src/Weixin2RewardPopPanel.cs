/*
 * The second Weixin reward panel, using reward type 2. Awake shows the picture and the award text,
 * wires the save and claim buttons, and greys the claim button when the type 2 reward is already
 * recorded. Save writes the picture as a PNG into the device camera folder and calls UpdataPic on
 * the current Android activity. Claim opens WeixinRewardtankuangPopPanel with this award and type
 * unless the reward is already claimed.
 */
using UnityEngine;
using System.IO;

public class Weixin2RewardPopPanel : MonoBehaviour
{
    UIReference r;

    public static string BangBangTang_Award = "5"; //领取奖励帮帮堂魔核数    
    Texture2D weixinPicTexture2D;
    public void Awake()
    {
        r = GetComponent<UIReference>();

        weixinPicTexture2D = r.ObjectList[1].GetComponent<UITexture>().mainTexture as Texture2D;
        r.ObjectList[2].GetComponent<UILabel>().text = LanguageManager.GetLanguage(4074, BangBangTang_Award);

        r.ObjectList[3].SetActive(false);
        r.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = SaveHandler;
        r.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = OpenGetAwardHandler;

        if (UINetData.Instance.CheckWeixinReward(2))
        {
            r.ObjectList[5].GetComponent<UISprite>().spriteName = "bg_yuanlvg";
            r.ObjectList[5].transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(1716);
        }
    }

    void SaveHandler(GameObject go)
    {
        string rawPath = "/mnt/sdcard/DCIM/Camera";
        string rawName = "/WeixinPic_2.png";
        if (!System.IO.Directory.Exists(rawPath))
        {
            System.IO.Directory.CreateDirectory(rawPath);
        }
        string rawPngName = rawPath + "/" + rawName;
        if (weixinPicTexture2D != null)
        {
            // When the texture is null the write is skipped, but the activity call and the success
            // message below still run.
            System.IO.File.WriteAllBytes(rawPngName, weixinPicTexture2D.EncodeToPNG());
        }
        //android 通知媒体文件改变
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The activity is reached through UnityPlayer.currentActivity, and it must provide an
        // UpdataPic method taking a string.
        AndroidJavaObject jo = player.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("UpdataPic", "Camera/" + rawName);

        PopMessageUIItem.Show(LanguageManager.GetLanguage("782"), PopMessageUIItem.PopType.Success);
    }

    private void OpenGetAwardHandler(GameObject go)
    {
        if (UINetData.Instance.CheckWeixinReward(2) == false)
        {
            // The code-entry popup handles the actual claim; passing 2 marks this panel's reward
            // type.
            WeixinRewardtankuangPopPanel.Show(BangBangTang_Award, 2);
        } 
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(4930), PopMessageUIItem.PopType.Success);
        }
    }
}
