/*
 * One entry in a list of honor circles. RefreshItem binds it to a config and an index,
 * UpdateStatus highlights it when its icon id matches the chosen one, and UpdateIconStatus loads
 * its texture and greys it when not in region. Component lookups are cached on the first
 * RefreshItem, so that call must come before the other two.
 */
using UnityEngine;

public class ChangeHonorCircleItem : MonoBehaviour {
    /// <summary>
    /// Exposes the select button's GameObject; assigning to it has no effect.
    /// </summary>
    public GameObject ColliderObj
    {
        get
        {
            return mSelectButton.gameObject;
        }
        set
        {
        }
    }

    private UIReference r;
    private Transform self;

    private UISprite mDoomBK;
    private UITexture mIcon;
    private UILabel mCircleName;
    private ChangeHonorCircleButton mSelectButton;
    private TweenScale mScaleTween;

	private string noDoomStr="liebiao2";
	private string DoomStr="xuanze";
    private string iconName = string.Empty;

	public void RefreshItem(int index, Config.ConfigObj.HonorConfig config)
	{
        self = this.transform;
        if (r == null)
        {
            r = self.GetComponent<UIReference>();
            mDoomBK = r.ObjectList[1].GetComponent<UISprite>();
            mIcon = r.ObjectList[2].GetComponent<UITexture>();
            mCircleName = r.ObjectList[3].GetComponent<UILabel>();
            mSelectButton = r.ObjectList[0].AddComponent<ChangeHonorCircleButton>();
            mScaleTween = mIcon.GetComponent<TweenScale>();
        }

        mSelectButton.Button = ChangeHonorCircleButton.ButtonType.Doom;
        mSelectButton._index = index;
        // Staggers the icon scale tween by index: index 0 starts after 0.3 s, index 2 after 0.7 s.
        mScaleTween.delay = 0.3f + 0.2f * index;

        if (config != null)
        {
            iconName = config.Icon;
            mCircleName.text = LanguageManager.GetLanguage(config.Name);
            mSelectButton._iconId = config.Id;
        }
        else
        {
            // Without a config, the label's current text is used as the language key and the icon
            // id becomes index + 1, so index 0 maps to id 1.
            mCircleName.text = LanguageManager.GetLanguage(mCircleName.text);
            mSelectButton._iconId = index + 1;
        }
    }

    public void UpdateStatus(int iconId)
    {
        bool isDoom = (mSelectButton._iconId == iconId);
        mDoomBK.spriteName = isDoom ? DoomStr : noDoomStr;
        if(isDoom)
            mCircleName.color = new Color32(133, 156, 114, 255);
        else
            mCircleName.color = Color.white;

    }

    public void UpdateIconStatus(bool inRegion)
    {
        // Uses the icon name stored by the last RefreshItem that had a config; otherwise iconName
        // stays empty.
        mIcon.mainTexture = ResManager.GetResouse<Texture2D>(iconName);
        if (inRegion)
           mIcon.shader = Shader.Find("Unlit/Transparent Colored");
        else
            mIcon.shader = Shader.Find("Unlit/Transparent Colored Gray");
    }
 

}
