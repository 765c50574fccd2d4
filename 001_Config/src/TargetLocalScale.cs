/*
 * Shows a country flag beside a city or country name under a ball, laid out as one centered row
 * and scaled with the camera. set picks the flag material and the text and lays them out. Update,
 * on every other frame, shows them only when curDraw's curScore is above 34 and the parent is
 * large enough on screen. Flag materials are cached in a static dictionary keyed by country id and
 * shared by all instances.
 */
using System.Collections.Generic;
using UnityEngine;
using Config.ConfigObj;


public class TargetLocalScale : MonoBehaviour
{
    public UILabel city;
    public Renderer contryRenderer;
    public Transform Parent;
    DrawCircle curDraw;
    string countryicon;
    int count = 0;
    public float Key = 0.002f;
    static Dictionary<uint, Material> FlagDic = new Dictionary<uint, Material>();

    void Awake()
    {
        contryRenderer = GetComponentInChildren<Renderer>();
        // Needs a child named "Label" with a UILabel. ResizeFreely lets the label's width follow
        // its text, and set uses that width for layout.
        city = transform.Find("Label").GetComponent<UILabel>();
        city.overflowMethod = UILabel.Overflow.ResizeFreely;
        transform.localRotation = Quaternion.identity;
    }

    // Use this for initialization
    void Start()
    {
        transform.localPosition = new Vector3(0f, -0.5f, -0.05f);
        transform.localScale = Vector3.zero;
    }

    void OnEnable()
    {
        // Picks a random parity of 0 or 1 each time the object is enabled, and hides it at scale
        // zero until Update sizes it.
        count = Random.Range(0, 2);
        if (transform != null)
        {
            transform.localScale = Vector3.zero;
        }
    }

    public void set(uint countryid, uint cityid, DrawCircle curdraw)
    {
        if (contryRenderer != null && city != null)
        {
            curDraw = curdraw;
            if (countryid > 0)
            {
                contryRenderer.gameObject.SetActive(true);
                countryicon = CountryConfig.Get((int)countryid).Icon;
                // The material is changed only when the current texture's name differs from the
                // wanted icon.
                if (contryRenderer.sharedMaterial.mainTexture.name.CompareTo(countryicon) != 0)
                {
                    if (FlagDic.ContainsKey(countryid))
                    {
                        contryRenderer.sharedMaterial = FlagDic[countryid];
                    }
                    else
                    {
                        // Reading .material gives this renderer its own material copy. The texture
                        // is set on that copy, and the copy is then cached so later flags of the
                        // same country reuse it through sharedMaterial.
                        contryRenderer.material.mainTexture = ResManager.GetResouse<Texture2D>(countryicon);
                        FlagDic.Add(countryid, contryRenderer.sharedMaterial);
                    }
                }
            }
            else
            {
                contryRenderer.gameObject.SetActive(false);
            }
            if (cityid > 0)
            {
                // A city id of 0 falls back to the country's name.
                city.text = LanguageManager.GetLanguage(CityConfig.Get((int)cityid).Name);
            }
            else
            {
                city.text = LanguageManager.GetLanguage(CountryConfig.Get((int)countryid).name);
            }
            // Example: label width 100 gives a row width of 139. The flag sits at x -69.5 + 16 =
            // -53.5 and the label at -69.5 + 39 = -30.5, so the row stays centered on x 0.
            float Scale = (city.width + 32f + 7f);
            contryRenderer.transform.localPosition = Vector3.right * (-(Scale * 0.5f) + 16f);
            city.transform.localPosition = Vector3.right * (-(Scale * 0.5f) + 32f + 7f);
        }


    }

    void Update()
    {
        if ((count & 1) == 1)
        {
            // Both checks must pass: curScore above 34 and parent scale times SizeFen1 above 0.05.
            // Otherwise the flag and label are hidden together.
            if (curDraw != null && curDraw.curScore > 34)
            {
                if (Parent.localScale.x * CameraFollow.SizeFen1 > 0.05f)
                {
                    transform.localScale = Vector3.one * Mathf.Clamp(CameraFollow.Size * Key / Parent.localScale.x, 0.001f, 0.017f);
                    if (!contryRenderer.enabled)
                    {
                        contryRenderer.enabled = true;
                        city.enabled = true;
                    }
                }
                else
                {
                    if (contryRenderer.enabled)
                    {
                        contryRenderer.enabled = false;
                        city.enabled = false;
                    }
                }
            }
            else
            {
                if (contryRenderer.enabled)
                {
                    contryRenderer.enabled = false;
                    city.enabled = false;
                }
            }
        }
        count++;
    }
}
