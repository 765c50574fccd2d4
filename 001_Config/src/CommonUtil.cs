using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

// Shared helpers: local files of serialized records, a pool of list items kept under an "unused"
// root, child visibility and counting animations of labels and sliders.
public static class CommonUtil
{
    public static void CheckHaveDirectory(string path, bool create = true)
    {
        if (create && !Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    // Writes a [Serializable] record to the file with the binary formatter.
    public static void SaveToLocal<T>(T data, string path)
    {
        using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
        {
            new BinaryFormatter().Serialize(stream, data);
        }
    }

    // Reads a record written by SaveToLocal and closes the stream.
    public static T FileStreamTo<T>(FileStream stream)
    {
        using (stream)
        {
            return (T)new BinaryFormatter().Deserialize(stream);
        }
    }

    public static void CleanChild(Transform parent)
    {
        if (parent == null)
        {
            return;
        }
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(parent.GetChild(i).gameObject);
        }
    }

    // Takes a pooled item of type T (and name, when given) from the unused root into the parent.
    public static T GetItemFromUnUse<T>(Transform parent, Transform unUseRoot, string name = null) where T : Component
    {
        if (unUseRoot == null)
        {
            return null;
        }
        for (int i = 0; i < unUseRoot.childCount; i++)
        {
            Transform child = unUseRoot.GetChild(i);
            T item = child.GetComponent<T>();
            if (item != null && (string.IsNullOrEmpty(name) || child.name.StartsWith(name)))
            {
                child.parent = parent;
                child.localScale = Vector3.one;
                child.gameObject.SetActive(true);
                return item;
            }
        }
        return null;
    }

    // Puts an item back into the pool under the unused root.
    public static void RemoveToUnUse(Component item, Transform unUseRoot)
    {
        if (item == null)
        {
            return;
        }
        item.transform.parent = unUseRoot;
        item.gameObject.SetActive(false);
    }

    // Shows the first count children and hides the others.
    public static void ShowHideChild(Transform parent, int count)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).gameObject.SetActive(i < count);
        }
    }

    // Progress marks: every child stays, and its first child (the filled mark) shows for the first
    // count children.
    public static void ShowHideChildrenProgress(Transform parent, int count)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform mark = parent.GetChild(i);
            mark.gameObject.SetActive(true);
            if (mark.childCount > 0)
            {
                mark.GetChild(0).gameObject.SetActive(i < count);
            }
        }
    }

    public static List<int> StringSpliterInt(string text, char separator)
    {
        List<int> list = new List<int>();
        if (string.IsNullOrEmpty(text))
        {
            return list;
        }
        foreach (string part in text.Split(separator))
        {
            if (part.Trim().Length > 0)
            {
                list.Add(int.Parse(part));
            }
        }
        return list;
    }

    public static IEnumerator RollNumLableAni(UILabel label, uint from, uint to)
    {
        return RollNumLableAnimation(label, from, to, string.Empty, string.Empty);
    }

    // Counts the label from one number to another over half a second.
    public static IEnumerator RollNumLableAnimation(UILabel label, uint from, uint to, string prefix, string suffix, Action finish = null)
    {
        const float Duration = 0.5f;
        float start = Time.time;
        while (Time.time - start < Duration)
        {
            float t = (Time.time - start) / Duration;
            label.text = prefix + (uint)Mathf.Lerp(from, to, t) + suffix;
            yield return null;
        }
        label.text = prefix + to + suffix;
        if (finish != null)
        {
            finish();
        }
    }

    // Moves the slider from start/max to (start+add)/max over half a second.
    public static IEnumerator RollSliderAnimation(UISlider slider, float add, float start, float max, Action finish)
    {
        const float Duration = 0.5f;
        float from = start / max;
        float to = (start + add) / max;
        float begin = Time.time;
        while (Time.time - begin < Duration)
        {
            slider.value = Mathf.Lerp(from, to, (Time.time - begin) / Duration);
            yield return null;
        }
        slider.value = to;
        if (finish != null)
        {
            finish();
        }
    }
}
