/*
 * Wraps a NewLevelItem. On the first SetInfo call it destroys every child whose name differs from
 * this object's, loads a "NewLevelItem" prefab as a new child and copies the first label's color
 * onto it; later calls only forward the level and scores.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour
{
    public NewLevelItem newLevelItem;
    public void SetInfo(int level, int scores)
    {
        SetInfo((uint)level, (uint)scores);
    }
    public void SetInfo(uint level, uint scores)
    {
        if (newLevelItem == null)
        {
            Transform[] array = gameObject.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < array.Length; i++)
            {
                // Matching by name keeps the root, because GetComponentsInChildren also returns
                // this object's own Transform.
                if (array[i].gameObject.name != gameObject.name)
                {
                    Destroy(array[i].gameObject);
                }
            }
            GameObject obj = ResManager.GetGameObj("NewLevelItem");
            obj.transform.parent = transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            newLevelItem = obj.AddComponent<NewLevelItem>();
            newLevelItem.Init();
            // Destroy only runs at the end of the frame, so labels from the removed children are
            // still found by this search.
            if (gameObject.GetComponentsInChildren<UILabel>(true).Length > 0)
            {
                newLevelItem.SetColor(gameObject.GetComponentsInChildren<UILabel>(true)[0].color);
            }
        }
        newLevelItem.SetInfo(level, scores);
    }
    public Transform GetLastStarTF()
    {
        if (newLevelItem != null)
        {
            return newLevelItem.GetLastStarTF();
        }
        return gameObject.transform;
    }

    public void SetCenter(int offset = 0)
    {
        // Shifts the child left by half its width plus the offset, less 30 and the offset; with
        // MaxWidth 200 and offset 0 it moves to x = -70.
        newLevelItem.transform.localPosition = -Vector3.right * ((newLevelItem.MaxWidth + offset) * 0.5f - 30 -offset);
    }
}
