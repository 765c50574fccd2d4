/*
 * Creates the payment overlay once under UICenter.Root2 and reuses it while it exists. Hide
 * destroys it, so the next Show builds a new one.
 */
using UnityEngine;

// The overlay shown while a payment result is being fetched.
public class ChongZhiLoadingPanel : MonoBehaviour
{
    static ChongZhiLoadingPanel instance;

    public static void Show(int type)
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("ChongZhiLoadingPanel");
            go.transform.parent = UICenter.instance.Root2;
            go.transform.localPosition = new Vector3(0, 0, -200);
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<ChongZhiLoadingPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
        instance.gameObject.SetActive(true);
    }

    public static void Hide()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
            // Cleared so that Show never reuses a destroyed object.
            instance = null;
        }
    }
}
