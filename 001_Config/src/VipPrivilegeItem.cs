/*
 * Fills one perk row with an icon and a translated name taken from a string list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Config.ConfigObj;

public class VipPrivilegeItem : MonoBehaviour
{
    UILabel Name;
    UITexture Icon;
    UIReference r;
    List<String> list;
    public void Awake()
    {
        if (r == null)
        {
            r = GetComponent<UIReference>();
            Name = r.Get<UILabel>(0);
            Icon = r.Get<UITexture>(1);
        }

    }
    /// <summary>
    /// list[0] is the texture name, list[2] the language key used when card is 2, and list[1] the
    /// key otherwise; Awake must have run first so the widgets are set.
    /// </summary>
    public void SetInfo(List<String> list, uint card)
    {
        this.list = list;
        Icon.mainTexture = ResManager.GetResouse<Texture2D>(list[0]);
        if (card == 2)//年卡
        {
            Name.text = LanguageManager.GetLanguage(list[2]);
        }
        else
        {
            Name.text = LanguageManager.GetLanguage(list[1]);
        }
    }
}
