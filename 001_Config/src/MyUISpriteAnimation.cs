using UnityEngine;

// Plays a sprite animation on a UISprite by stepping through the sprites namePrefix + 1..frameCount.
public class MyUISpriteAnimation : MonoBehaviour
{
    public string namePrefix = string.Empty;
    public int frameCount = 3;
    public int framesPerSecond = 4;

    UISprite sprite;
    float time;
    int frame;

    void Awake()
    {
        sprite = GetComponent<UISprite>();
    }

    void Update()
    {
        time += Time.deltaTime;
        if (sprite == null || frameCount <= 0 || time < 1f / framesPerSecond)
        {
            return;
        }
        time = 0;
        frame = frame % frameCount + 1;
        sprite.spriteName = namePrefix + frame;
    }
}
