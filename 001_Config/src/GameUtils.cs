/*
 * Static UI helpers: room type captions, spawning UI items from resources, VIP and bullet-comment
 * colour styles for UILabels, gray shader swaps for UITextures, and loading resources with
 * optional instantiation.
 */
using UnityEngine;
using UnityNetwork;
using System;
/// <summary>
/// 一些可用的方法
/// 加到里面来
/// </summary>
public class GameUtils
{
	//统一的弹幕颜色
	private static Color DanMuTopColor = new Color32(255,19,19,255);
	private static Color DanMuBottomColor =  new Color32(202,0,0,255);
	private static Color DanMuVipeffectColor =  new Color32(118,0,0,51);
	//统一VIP颜色
	private static Color VipgradientTopColor = new Color32(255,87,35,255);
	private static Color VipgradientBottomColor = new Color32(220,0,0,255);
	private static Color VipeffectColor = new Color32(229,167,167,51);

    /// <summary>
    /// RoomType转化为事件显示的字符
    /// </summary>
    /// <param name="roomType"></param>
    /// <returns></returns>
    public static string GetRoomTypeStr(RoomType roomType)
    {
        // Room types not listed return an empty string.
        string str = string.Empty;
        switch (roomType)
        {
            case RoomType.Team:
                str = LanguageManager.GetLanguage(707);//团队赛
                break;
            case RoomType.Free:
                str = LanguageManager.GetLanguage(706);//自由赛
                break;
            case RoomType.Flash:
                str = LanguageManager.GetLanguage(1693);//2V2
                break;
        }
        return str;
    }

	public static T GetUIItem<T>(Transform parent = null) where T : MonoBehaviour
	{
        Type key = typeof(T);
		// The resource name is the type's full name from typeof(T).ToString(), including any
		// namespace.
		GameObject go = ResManager.GetGameObj(key.ToString());
		if(go != null && parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}
		// Returns null when the resource is missing; otherwise a new T component is added, even if
		// the prefab already has one.
		return go != null ? go.AddComponent<T>() : null;
	}
	//设置弹幕VIP颜色
	public static void SetDanMuVipColor(bool isvip, UILabel label, Color Original, UILabel.Effect OriginalEffect = UILabel.Effect.None)
	{
		// VIP labels get a fixed red gradient with an outline on a white base colour; non-VIP
		// labels get the given colour back as both text and effect colour, with a 0.1 effect
		// distance.
		if (isvip)
		{
			label.applyGradient = true;
			label.gradientTop = DanMuTopColor;
			label.gradientBottom = DanMuBottomColor;
			label.effectColor = DanMuVipeffectColor;
			label.color = Color.white;
			label.effectDistance = Vector2.one;
			label.effectStyle = UILabel.Effect.Outline;
		}
		else
		{
			label.applyGradient = false;
			label.effectColor = Original;
			label.effectDistance = Vector2.one * 0.1f;
			label.effectStyle = OriginalEffect;
			label.color = Original;
		}
	}
	//VIP颜色--聊天里
	public static void SetVipColor(bool isvip,UILabel label,Color Original,UILabel.Effect OriginalEffect = UILabel.Effect.None)
	{
		if (isvip)
		{
		label.applyGradient = true;
		label.gradientTop = VipgradientTopColor;
		label.gradientBottom = VipgradientBottomColor;
		label.effectColor = VipeffectColor;
		label.color = Color.white;
		label.effectDistance = Vector2.one;
		label.effectStyle = UILabel.Effect.Outline;
		}

		else
		{
				label.applyGradient = false;
				label.effectColor = Original;
				label.effectDistance = Vector2.one* 0.1f;
				label.effectStyle = OriginalEffect;
				label.color = Original;
		}
	}

	
	/// <summary>
	/// A player counts as VIP only when both vipcard and viplevel are nonzero, so card 1 with level
	/// 0 is not VIP.
	/// </summary>
	public static void SetVipColor(uint vipcard,uint viplevel,UILabel label,Color Original,UILabel.Effect OriginalEffect = UILabel.Effect.None)
	{
        bool isvip = vipcard != 0 && viplevel != 0;
		SetVipColor(isvip,label,Original,OriginalEffect);
	}
	/// <summary>
	/// 设置贴图置灰
	/// </summary>
	/// <param name="tex">Tex.</param>
	/// <param name="isgray">If set to <c>true</c> isgray.</param>
	public static void SetTextureGray(UITexture tex,bool isgray)
	{
		if (isgray)
		{
		tex.shader = Shader.Find("Unlit/Transparent Colored Gray");
		}
		else
		{
			tex.shader = Shader.Find("Unlit/Transparent Colored");
		}
	}
    public static T LoadRes<T>(string file, string name, bool instant = true) where T : UnityEngine.Object
    {
        T ret = null;
        // ret starts as null, so the lookup always goes through ResManager by name, and file has
        // no effect on the result.
        if (ret == null)
        {
            ret = ResManager.GetResouse<T>(name);
        }
        if (ret != null && instant)
        {
            // With instant set, a copy is returned and its shaders are reset; otherwise the shared
            // resource itself is returned.
            ret = UnityEngine.Object.Instantiate(ret) as T;
            UICenter.ResetShader(ret as GameObject);
        }
        if (ret == null && Debuger.EnableLog)
        {
            Debuger.Log("not find:" + name);
        }
        return ret;
    }
	public static T LoadShopItem<T>(GameObject parent,string name) where T : MonoBehaviour
	{
		T ret = null;
		// LoadRes instantiates by default, so each shop item is a fresh copy.
		GameObject obj = LoadRes<GameObject>("Shop",  name);
		ret = obj != null ? obj.AddComponent<T>() : null;

		// The local scale, rotation and position are reset after parenting so the item sits at the
		// parent's origin.
		if(obj != null && parent != null)
		{
			obj.transform.parent = parent.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localEulerAngles = Vector3.zero;
			obj.transform.localPosition = Vector3.zero;
		}
		return ret;
	}
}
