/*
 * Draws one shop card for a shell group (curHID): owned level, star row, upgrade chance, daily
 * uses, prerequisites and 3D model. Refresh reads ownership from ShopUIPanel.instance.MyShellDic
 * and level data from ShopConfig. Loaded models are cached by icon name in ShellGoDic, so a reused
 * card does not reload them. Buttons lead to the compose pop-up, to use/unload network requests,
 * or to ShellPopUIPanel. Update fades the upgrade button as the card moves away from the centre.
 * curHID must be set before Refresh.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Config.ConfigObj;

public class ShopShellItem : MonoBehaviour
{
	public int curHID = 0;
	public int curID = 0;
	/// <summary>
	/// 0 = not owned, 1 = owned and not in use, 2 = in use (shell State above 1), as set in
	/// Refresh.
	/// </summary>
	public int curType = 0;
	public int curLevel = 0;
	public int curMaxLevel = 0;
    public int MaxUseTimes = 0;
    public int curUseTimes = 0;
	public GameObject UpButtonGO;
	public UILabel UpButtonLable;
	public GameObject UseButtonGO;
    public UISprite UseButtonBack;
	public UILabel UseButtonLable;
	public UILabel NameLable;
	public UILabel PercentLable;
	public UISlider PercentSlider;
    public GameObject ShellItem;
	private Dictionary<string, GameObject> ShellGoDic = new Dictionary<string, GameObject>();
    public List<UISprite> Stars = new List<UISprite>();
	public UILabel StateLable;
	public UILabel UseTimesLable;
	private UISprite UpBackSprite;
	private Transform GrandTF;
	/// <summary>
	/// Created once in Awake and toggled by ShowInUseFx.
	/// </summary>
	private GameObject mFxInUseObj; 
    private GameObject PremiseGO;
    private List<ShopShellPremiseItem> PremiseList = new List<ShopShellPremiseItem>();
    private List<Vector3> StarPos = new List<Vector3>();

    private UITexture bgTexture;
    private UILabel xingjiLabel;
	public void Awake()
	{
		UIReference mUIReference = this.GetComponent<UIReference>();
		if(mUIReference != null)
		{
			mUIReference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = this.UpClick;
			this.UpBackSprite = mUIReference.ObjectList[0].GetComponent<UISprite>();

			mUIReference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = this.UseClick;

			this.UpButtonGO = mUIReference.ObjectList [0];
			this.UseButtonGO = mUIReference.ObjectList [1];
            // Takes the first UISprite under the use button, including inactive children.
            UseButtonBack = UseButtonGO.GetComponentsInChildren<UISprite>(true)[0];
			this.NameLable = mUIReference.ObjectList [2].GetComponent<UILabel> ();
			this.PercentLable = mUIReference.ObjectList [3].GetComponent<UILabel> ();
			this.PercentSlider = mUIReference.ObjectList [4].GetComponent<UISlider> ();
			this.Stars.Clear();
			for(int i = 0; i < 5; i ++)
			{
				this.Stars.Add(mUIReference.ObjectList[5 + i].GetComponent<UISprite>());
			}
			this.UpButtonLable = mUIReference.ObjectList [11].GetComponent<UILabel>();
			this.UseButtonLable = mUIReference.ObjectList [10].GetComponent<UILabel>();
			this.StateLable = mUIReference.ObjectList [12].GetComponent<UILabel>();
            this.bgTexture = mUIReference.ObjectList[13].GetComponent<UITexture>();
            mUIReference.ObjectList[13].AddComponent<MyUIButtonListener>().onClick = this.ShellClick;

			if (mFxInUseObj == null) 
			{
				mFxInUseObj = ResManager.GetGameObj("ShellEffect_InUse");
				if (mFxInUseObj != null) {
					mFxInUseObj.transform.parent = this.transform;
					mFxInUseObj.transform.localPosition = new Vector3 (0, 0, -30);
					mFxInUseObj.transform.localScale = Vector3.one;
					mFxInUseObj.transform.localEulerAngles = Vector3.zero;
					mFxInUseObj.SetActive (false);

                    UIPanel mUIPanel = NGUITools.FindInParents<UIPanel>(mFxInUseObj);
                    RenderQueue mRenderQueue = mFxInUseObj.GetComponent<RenderQueue>();
                    if (mUIPanel != null && mRenderQueue != null)
                    {
                        // Copies the parent panel's sorting order into the effect's render queue.
                        int mQueue = mUIPanel.sortingOrder;
                        mRenderQueue.renderQueue = mQueue;
                    }
				}
			}
			mUIReference.ObjectList[14].AddComponent<MyUIButtonListener>().onClick = this.ViewClick;

			this.UseTimesLable = mUIReference.ObjectList [15].GetComponent<UILabel>();
			this.PremiseGO = mUIReference.ObjectList[16];
			// Only one prerequisite row exists at first; Refresh clones it when a shell has more
			// prerequisites.
			this.PremiseList.Add(mUIReference.ObjectList [17].AddComponent<ShopShellPremiseItem> ());
            xingjiLabel = mUIReference.ObjectList[18].GetComponent<UILabel>();
		}
	}

	public void Start()
	{
		// Update reads GrandTF, so the card must already sit two levels under the scrolled
		// transform when Start runs.
		this.GrandTF = this.transform.parent.parent;
	}

	public void Refresh()
	{
		// These defaults describe an unowned group: level 0, ID curHID*10, type 0, no uses.
		this.curLevel = 0;
		this.curID = this.curHID * 10;
		this.curType = 0;
        this.curUseTimes = 0;
        curMaxLevel = Config.ConfigObj.ShopConfig.EquipLevelDic[this.curHID].Count;
        if(ShopUIPanel.instance.MyShellDic.ContainsKey(curHID))
		{
			this.curID = (int)ShopUIPanel.instance.MyShellDic [this.curHID].Id;

            this.curType = ShopUIPanel.instance.MyShellDic[this.curHID].State > 1 ? 2 : 1;

			// The level is the last digit of the ID, e.g. Id 1234 gives level 4 in group 123.
			this.curLevel = this.curID % 10;
            curUseTimes = (int)ShopUIPanel.instance.MyShellDic[curHID].RNum;
		}


		// An unowned shell shows its level-1 entry (curID+1).
		ShopConfig mEquipInfo = curLevel == 0 ? Config.ConfigObj.ShopConfig.getEquip(curID + 1) : Config.ConfigObj.ShopConfig.getEquip(curID);
		// Same layout as ShellPopItem type 6: curMaxLevel-1 stars centred, with curLevel-1 of them
		// filled.
		int offset = Stars.Count / 2 - (curMaxLevel - 1)/ 2;
		int limit = offset + curMaxLevel - 1;
		for (int i = 0; i < Stars.Count; i ++) 
		{
			if(i >= offset && i < limit)
			{
				Stars[i].enabled = true;
				Stars[i].spriteName = (i - offset) < curLevel - 1 ? "xing_2" : "xing_1";
			}
			else
			{
				Stars[i].enabled = false;
			}
		}
		// Upgrade stays available while below max level or while not yet owned.
		UpButtonGO.gameObject.SetActive(curLevel < curMaxLevel || curType == 0);
		UseButtonGO.gameObject.SetActive(curType > 0);
		UseButtonLable.enabled = curType > 0;

        // Level 0 is raised to 1 so the per-level lookup and the labels use level-1 data for
        // unowned shells.
        int showTempLevel = curLevel;
        if (showTempLevel < 1)
        {
            showTempLevel = 1;
        }

        MaxUseTimes = Config.ConfigObj.ShopConfig.EquipLevelDic[curHID][showTempLevel].UseTimesByDay;

        StateLable.text = showTempLevel < curMaxLevel ? LanguageManager.GetLanguage("1757", showTempLevel) : LanguageManager.GetLanguage(1758);
        UpButtonLable.text = LanguageManager.GetLanguage(curLevel > 0 ? 1761 : 1735);
		UseButtonLable.text = curType == 1 ? LanguageManager.GetLanguage(1762) : LanguageManager.GetLanguage(1763);
        UseButtonBack.spriteName = "bg_yuanlv";
        if (MaxUseTimes > 0)
        {
            // Shows remaining/max, e.g. max 3 with 1 used gives 2/3; once all are used, the button
            // gets the grey sprite.
            UseTimesLable.text = string.Format("{0}{1}/{2}", LanguageManager.GetLanguage("1807"), MaxUseTimes - curUseTimes, MaxUseTimes);
            if (MaxUseTimes == curUseTimes)
            {
                UseButtonBack.spriteName = "bg_yuanlvg";
            }
        }
        else
        {
            // A max of 0 or less shows text 1808 instead of a count.
            UseTimesLable.text = LanguageManager.GetLanguage("1807") + LanguageManager.GetLanguage("1808");
        }

		NameLable.text = LanguageManager.GetLanguage(mEquipInfo.Name);
        // Chance of composing the next level (curID+1); at max level the bar is full.
        float mPercent = curLevel < curMaxLevel ? ShopUIPanel.CheckDeepComposePercent(curID + 1) : 1.0f;
		PercentSlider.value = mPercent;
        PercentLable.text = LanguageManager.GetLanguage("1730", (int)(mPercent * 100f));
		PercentSlider.gameObject.SetActive(true);

        // Prerequisites are shown only for unowned shells whose config has a prerequisite list.
        PremiseGO.SetActive(mEquipInfo.PremiseList != null && curType == 0);
        
        if(PremiseGO.activeInHierarchy)
        {
            bool isTrue = true;
            for (int i = 0; i < mEquipInfo.PremiseList.Count; i++)
            {
                if (i >= PremiseList.Count)
                {
                    // Extra rows are cloned from the first row, each placed 27.2 units below the
                    // previous last row.
                    GameObject mPremiseObj = Instantiate(PremiseList[0].gameObject) as GameObject;
                    mPremiseObj.transform.parent = PremiseList[0].transform.parent;
                    mPremiseObj.transform.localScale = Vector3.one;
					mPremiseObj.transform.localPosition = PremiseList[PremiseList.Count - 1].transform.localPosition - Vector3.up * 27.2f;
                    PremiseList.Add(mPremiseObj.GetComponent<ShopShellPremiseItem>());
                }
                PremiseList[i].gameObject.SetActive(true);
                // isTrue stays true only if every prerequisite reports as met.
                isTrue = isTrue && PremiseList[i].Set(mEquipInfo.PremiseList[i]);
            }
            // The chance bar shows only when all prerequisites are met; the prerequisite block
            // moves to fit either case.
            PercentSlider.gameObject.SetActive(isTrue);
            if (isTrue)
            {
                PremiseGO.transform.localPosition = new Vector3(234.4f, -68.4f, 0);
            }
            else
            {
                PremiseGO.transform.localPosition = new Vector3(234.4f, -17, 0);
            }
        }
		
		ShowInUseFx(curType == 2);
		// curLevel is replaced after display, so UpClick and ViewClick see at least level 1.
		this.curLevel = showTempLevel;

        bgTexture.mainTexture = ResManager.GetResouse<Texture2D>(ShopConfig.IsNewShell(curID) ? "zhangb_new" : "zhangb_old");

		Config.ConfigObj.ShopConfig.SetQulityInfo(null, xingjiLabel, mEquipInfo.Quality);

        if (this.ShellItem != null)
        {
			// When the same icon is already shown, the method returns early and the model is not
			// reloaded.
			if(mEquipInfo.Icon.CompareTo(this.ShellItem.name) == 0)
			{
                return;
            }
			else
			{
				this.ShellItem.SetActive(false);
            }
        }

		// Models already loaded for this card are reactivated from the cache, keyed by icon name.
		if(ShellGoDic.ContainsKey(mEquipInfo.Icon))
		{
		    ShellItem = ShellGoDic [mEquipInfo.Icon];
		    ShellItem.SetActive(true);
		}
		else
		{
		    ShellItem = ResManager.GetGameObj(mEquipInfo.Icon);
		    ShellItem.name = mEquipInfo.Icon;
		    ShellGoDic.Add (mEquipInfo.Icon,ShellItem);
		    ShellItem.transform.parent = this.transform;
		    ShellItem.transform.localPosition = new Vector3 (0, 0, -30);
		    ShellItem.transform.localScale = new Vector3 (1200, 1200, 48);
		    ShellItem.SetActive(true);

		    UICenter.ChangeLayer(ShellItem, LayerMask.NameToLayer("UI"));
        }
	}

	private float length = 0;
	public void Update()
	{
		// Horizontal distance of the card from the grandparent's origin; alpha is 1 under 200,
		// fades linearly to 0 at 300 (250 gives 0.5), and is 0 beyond.
		this.length = Mathf.Abs(this.GrandTF.localPosition.x + this.transform.localPosition.x);
		if(length < 200)
		{
			this.UpBackSprite.alpha = 1;
		}
		else if(length < 300)
		{
			this.UpBackSprite.alpha = 1 - (length - 200)/100;
		}
		else
		{
			this.UpBackSprite.alpha = 0;
		}
	}

	public void ShellClick(GameObject go)
	{
		this.ViewClick (go);
	}

	public void UpClick(GameObject go)
	{
		if(curLevel < curMaxLevel)
		{
			// Opens the compose pop-up for the next level ID and passes this card's star sprites.
			ComposePop.curID = this.curID + 1;
			if(Stars != null)
			{
				ComposePop.Starts = Stars;
			}
			UICenter.instance.OpenPopPanel(UIPopPanelType.ComposePop);
            ShopUIPanel.instance.ShowBlendSuccesFx(false);
		}
	}

	public void UseClick(GameObject go)
	{
		// Type 1 sends a use request and type 2 an unload request, both calling back to
		// StateChanged; type 0 sends nothing.
		switch(curType)
		{
		case 1:
			NetworkUpdater.instance.RetUseWidget(ShopUIPanel.instance.StateChanged, this.curID);
			break;
		case 2:
			NetworkUpdater.instance.RetUnloadWidget(ShopUIPanel.instance.StateChanged, this.curID);
			break;
		}
        ShopUIPanel.instance.ShowBlendSuccesFx(true);
	}

	public void ShowInUseFx(bool isShow = false)
	{
		if(mFxInUseObj != null)
		{
			if (isShow) 
			{
				// Switching off then on restarts the effect each time it is shown.
				mFxInUseObj.SetActive(false);
				mFxInUseObj.SetActive(true);
				UICenter.ResetShader(mFxInUseObj);
			}
			else
			{
				mFxInUseObj.SetActive(false);
			}
		}
	}

	public void ViewClick(GameObject go)
	{
		// Passes the group and the adjusted level through the static fields that
		// ShellPopUIPanel.Refresh reads.
		ShellPopUIPanel.curHID = this.curHID;
        ShellPopUIPanel.curLevel = this.curLevel;
		UICenter.instance.OpenPopPanel(UIPopPanelType.ShellPopUIPanel);
	}
}
