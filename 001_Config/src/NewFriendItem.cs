/*
 * Shows one user with a selectable check state. Awake wires the toggle markers, avatar and buttons
 * from UIReference slots, SetInfo shows a ForceFollowUser and preselects it, and clicks on the row
 * flip the selection. Users whose Type is 4 show a fixed already-selected marker and cannot be
 * toggled. GetFollowID reports the user's Id while the row is selected and 0 otherwise, so a
 * caller can collect the checked rows.
 */
using UnityEngine;
using usercmd;
public class NewFriendItem : BaseUIItem
{
    GameObject selectBtn;
    GameObject noSelectBtn;
    GameObject alreadlySelectBtn;
    UILabel signLabel;
    UITexture iconSp;
    UISprite sexSp;
    UILabel nameLabel;
    usercmd.RetGetForceFollow.ForceFollowUser currData;
    bool isSelect;
    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            selectBtn = r.ObjectList[0];
            noSelectBtn = r.ObjectList[1];
            alreadlySelectBtn = r.ObjectList[2];
            signLabel = r.ObjectList[3].GetComponent<UILabel>();
            iconSp = r.ObjectList[4].GetComponent<UITexture>();
            sexSp = r.ObjectList[5].GetComponent<UISprite>();
            nameLabel = r.ObjectList[6].GetComponent<UILabel>();
            // Row clicks toggle the selection only after SetInfo has run, and never for Type 4
            // users.
            r.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
                if (currData != null && currData.Type != 4)
                {
                    SetSelect();
                }
            };
            r.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
                if (currData != null) PlayerMiniInfoUIPanel.Show(currData.Id, null);
            };
            selectBtn.SetActive(false);
            noSelectBtn.SetActive(false);
            alreadlySelectBtn.SetActive(false);
        }
    }
    void SetSelect()
    {
        if (isSelect)
        { 
            selectBtn.SetActive(false);
            noSelectBtn.SetActive(true);
            isSelect = false;
        }
        else
        {
            selectBtn.SetActive(true);
            noSelectBtn.SetActive(false);
            isSelect = true;
        }
    }

    public ulong GetFollowID()
    {
        return isSelect ? currData.Id : 0;
    }

    public void SetInfo(RetGetForceFollow.ForceFollowUser data)
    {
        currData = data;
        // PassIcon is used when it is set; otherwise the numeric Icon is passed as a string, and
        // the avatar appears whenever the download callback fires.
        DXLoad.instance.DownLoadTexture(!string.IsNullOrEmpty(data.PassIcon)?data.PassIcon:data.Icon.ToString(), (Texture2D tex) =>
        {
            iconSp.mainTexture = tex;
        });
        nameLabel.text = UICenter.Trim(data.Account, true);
        sexSp.spriteName = ResNameTool.GetSex((int)data.Sex);
        signLabel.text = ResNameTool.GetPlayerSign(data.Type);
        if (currData.Type == 4)
        {
            selectBtn.SetActive(false);
            noSelectBtn.SetActive(false);
            alreadlySelectBtn.SetActive(true);
        }
        else
        {
            selectBtn.SetActive(true);
            noSelectBtn.SetActive(false);
            alreadlySelectBtn.SetActive(false);
        }
        // Type 4 rows start unselected even though their already-selected marker is shown, so
        // GetFollowID returns 0 for them.
        isSelect = currData.Type != 4;
    }
}
