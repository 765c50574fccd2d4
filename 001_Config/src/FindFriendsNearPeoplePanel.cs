/*
 * A growing list of nearby players. Each request appends one page of rows, 71 units apart, below
 * the existing ones, then moves the more button below the last row. isLoading blocks a second
 * request while one is pending. Update deactivates rows scrolled outside a fixed vertical band.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;

public class FindFriendsNearPeoplePanel : MonoBehaviour {

    public UIScrollView ScrollView;
    GameObject EndBtn;
    public UITweener NoDatasTween;   //没人
    public UILabel NextLable;
    /// <summary>
    /// The page index sent with each request; it advances after every non-empty page and resets to
    /// 0 when nothing was ever found.
    /// </summary>
    int curpage;
    bool isLoading;
    float lastY;
    string LoadingText = LanguageManager.GetLanguage(1792);
    string NoMoreText = LanguageManager.GetLanguage(1791);
    string GetMoreText = LanguageManager.GetLanguage(1838);
    GameObject Item;
    GameObject titleGO;
    public List<NearPeopleItem> NearItemList = new List<NearPeopleItem>();
    void Awake()
    {
        UIReference reference = gameObject.GetComponent<UIReference>();
        if (reference != null)
        {
            NoDatasTween = reference.ObjectList[0].GetComponent<UITweener>();
            Item = reference.ObjectList[1];
            Item.SetActive(false);
            // Starts one step above the template, so the first row lands exactly at the template's
            // y.
            lastY = Item.transform.localPosition.y+71;
            
            reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = RandomNearClick;
            EndBtn = reference.ObjectList[2];
            NextLable = reference.ObjectList[3].GetComponent<UILabel>();
            ScrollView = reference.ObjectList[4].GetComponent<UIScrollView>();
            titleGO = reference.ObjectList[5];
            titleGO.SetActive(false);
            curpage = 0;
            RandomNearClick(null);
            
        }
    }

    void Update()
    {
        for (int i = 0; i < NearItemList.Count; i++)
        {
            // Row y plus scroll offset; rows are active only strictly between -400 and 300, so a
            // row at -500 with the scroll at 150 sits at -350 and is shown.
            float CurYPos = NearItemList[i].transform.localPosition.y + ScrollView.transform.localPosition.y;
            bool b = CurYPos < 300 && CurYPos > -400;
            if (NearItemList[i].gameObject.activeInHierarchy != b)
            {
                NearItemList[i].gameObject.SetActive(b);
            }
        }
    }


    public void RandomNearClick(GameObject BtnGO)
    {
        // Cleared only inside the response callback, so a request that never calls back leaves the
        // button inert.
        if (isLoading)
            return;
        isLoading = true;
        // A null button means the first load from Awake, which stops any playing audio and resets
        // the scroll; button clicks append without resetting.
        if (BtnGO == null)
        {
            PersonalHomePage.StopAudio();
            ScrollView.ResetPosition();
        }
        
        
        NoDatasTween.ResetToBeginning();
        this.NoDatasTween.enabled = false;
        NextLable.text = LoadingText;
        NetworkUpdater.instance.HttpGetNearUser((list,err) =>
        {
            isLoading = false;
            if (list != null && list.Players.Count > 0)
            {
                foreach (var item in list.Players)
                {

                    GameObject go = Instantiate(Item) as GameObject;
                    go.transform.parent = Item.transform.parent;
                    go.transform.localScale = Vector3.one;
                    // With the template at y 0, lastY starts at 71, the first row goes to 0 and
                    // the second to -71.
                    go.transform.localPosition = Vector3.up * (lastY - 71);
                    lastY = go.transform.localPosition.y;

                    go.SetActive(true);
                    NearPeopleItem nearitem = go.AddComponent<NearPeopleItem>();
                    nearitem.SetInfo(item, list.MyLongi, list.MyLati, NearItemList.Count);
                    NearItemList.Add(nearitem);
                }
                curpage++;
                NextLable.text = GetMoreText;
                // The more button is placed 60 units below the newest row.
                EndBtn.transform.localPosition = new Vector3(EndBtn.transform.localPosition.x,lastY - 60, EndBtn.transform.localPosition.z);
                titleGO.SetActive(true);
                EndBtn.SetActive(true);
            }
            else
            {
                // An empty page after rows exist keeps those rows and only switches the label to
                // the no-more text.
                if (NearItemList.Count > 0)
                {
                    NextLable.text = NoMoreText;
                    return;
                }
                if (NoDatasTween == null)
                {
                    return;
                }
                NoDatasTween.enabled = true;
                NoDatasTween.Play(true);
                // Nothing found at all: plays the no-data tween, resets the page and hides the
                // title and button.
                curpage = 0;
                titleGO.SetActive(false);
                EndBtn.SetActive(false);
            }
        }, curpage);
    }
}
