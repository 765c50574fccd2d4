/*
 * A list of nearby rooms that is rebuilt from scratch on each request. The current rows are
 * destroyed before the request, and the response lays out new rows from the template's position.
 * Each request sends curpage, which this class keeps at 0. Update deactivates rows outside the
 * same band as the people list.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;

public class FindFriendsNearRoomPanel : MonoBehaviour
{

    public UIScrollView ScrollView;
    public UITweener NoDatasTween;   //没人
    public UILabel NextLable;
    int curpage;
    float lastY;
    string LoadingText = LanguageManager.GetLanguage(1792);
    string NoMoreText = LanguageManager.GetLanguage(1791);
    string GetMoreText = LanguageManager.GetLanguage(1838);
    GameObject Item;
    GameObject titleGO;
    public List<NearRoomItem> NearItemList = new List<NearRoomItem>();

    void Awake()
    {
        UIReference reference = gameObject.GetComponent<UIReference>();
        if (reference != null)
        {
            NoDatasTween = reference.ObjectList[0].GetComponent<UITweener>();
            Item = reference.ObjectList[1];
            Item.SetActive(false);
            // One step above the template, so the first row lands at the template's y; this field
            // is never changed afterwards.
            lastY = Item.transform.localPosition.y + 71;

            reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = RandomNearClick;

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
            float CurYPos = NearItemList[i].transform.localPosition.y + ScrollView.transform.localPosition.y;
            bool b = CurYPos < 300 && CurYPos > -400;
            if (NearItemList[i].gameObject.activeInHierarchy != b)
            {
                NearItemList[i].gameObject.SetActive(b);
            }
        }
    }

    /// <summary>
    /// There is no loading guard, so two quick clicks can send two requests whose responses both
    /// add rows.
    /// </summary>
    public void RandomNearClick(GameObject BtnGO)
    {
        if (BtnGO == null)
        {
            PersonalHomePage.StopAudio();
            ScrollView.ResetPosition();
        }

        this.NoDatasTween.ResetToBeginning();
        this.NoDatasTween.enabled = false;

        
        // Old rows are destroyed immediately, so the list stays empty until the response arrives.
        foreach (var item in NearItemList)
        {
            if (item != null && item.gameObject != null)
            {
                Destroy(item.gameObject);
            }
        }
        NearItemList.Clear();
        // A local copy lets every rebuild restart from the template position instead of continuing
        // below earlier rows.
        float currLastY = lastY;
        NetworkUpdater.instance.HttpGetNearRoom((list, err) =>
        {
            if (list != null && list.Rooms.Count > 0)
            {
                foreach (var item in list.Rooms)
                {
                    GameObject go = Instantiate(Item) as GameObject;
                    go.transform.parent = Item.transform.parent;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.up * (currLastY - 71);
                    currLastY = go.transform.localPosition.y;

                    go.SetActive(true);
                    NearRoomItem nearitem = go.AddComponent<NearRoomItem>();
                    nearitem.SetInfo(item, list.MyLongi, list.MyLati);

                    NearItemList.Add(nearitem);
                }

                titleGO.SetActive(true);
            }
            else
            {
                // With no rooms, the no-data tween plays and the title is hidden.
                NoDatasTween.enabled = true;
                NoDatasTween.Play(true);
                titleGO.SetActive(false);
            }
        }, curpage);
    }
}
