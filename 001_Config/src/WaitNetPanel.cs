/*
 * A blocking overlay that fades its "bk" sprite in over about one second and destroys itself once
 * maxTime runs below zero, 12 seconds by default. maxTime is static, so every instance shares it,
 * and it is reset to 12 on enable, disable and destroy.
 */
using UnityEngine;

public class WaitNetPanel : MonoBehaviour
{

    public static float maxTime = 12;
    UISprite back;


    void Awake()
    {
        back = transform.Find("bk").GetComponent<UISprite>();
    }
    public void Start()
    {
        transform.localPosition = new Vector3(0, 0, -200);
    }


    void OnEnable()
    {
        maxTime = 12;
        back.alpha = 0;
        back.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        maxTime = 12;
    }

    void OnDestroy()
    {
        OnDisable();
    }

    void Update()
    {
        if (maxTime < 0)
        {
            Destroy(gameObject);
        }

        back.alpha = Mathf.Clamp01(back.alpha + Time.deltaTime);


        maxTime -= Time.deltaTime;
    }
}
