/*
 * Icon cell for the shop level preview popup. Awake binds the icon and quality badge by child path
 * and adds a tap handler. A tap on a cell whose IsVisiable is 0 shows a message with the item's
 * ShopLevel; any other tap opens ShopNormalTips for the item id. Taps do nothing until SetInfo has
 * stored a config.
 */
using UnityEngine;
using Config.ConfigObj;

public partial class ShopExpPopPanel : BaseUIPopPanel
{
    public class ShopExpIconItem : BaseUIItem
    {
        private UITexture Icon;
        private UITexture xingjiSp;
        private UILabel xingjiLabel;
        Config.ConfigObj.ShopConfig _curConfig;
        public override void Awake()
        {
            base.Awake();
            Icon = transform.Find("ItemIcon").GetComponent<UITexture>();
            xingjiSp = transform.Find("xingji").GetComponent<UITexture>();
            xingjiLabel = transform.Find("xingji/xingjiLabel").GetComponent<UILabel>();
            gameObject.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                if (_curConfig != null)
                {
                    if (_curConfig.IsVisiable == 0)
                    {
                        PopMessageUIItem.Show(LanguageManager.GetLanguage(4966, _curConfig.ShopLevel), PopMessageUIItem.PopType.Success, false);
                    }
                    else
                    {
                        ShopNormalTips.Show(_curConfig.Id);
                    }
                }

            };
        }

        public void SetInfo(Config.ConfigObj.ShopConfig curconfig, bool isLock = true)
        {
            _curConfig = curconfig;
            // All branches size the icon to 77×77. Types 3 and 7 take Icon, type 11 takes IconI
            // with the circular shader, and all others take IconI.
            switch (curconfig.EquipType)
            {
                case 3:
                    Icon.height = 77;
                    Icon.width = 77;
                    Icon.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.Icon);
                    Icon.shader = Shader.Find("Unlit/Transparent Colored");
                    break;
                case 7:
                    Icon.height = 77;
                    Icon.width = 77;
                    Icon.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.Icon);
                    Icon.shader = Shader.Find("Unlit/Transparent Colored");
                    break;
                case 11:
                    Icon.height = 77;
                    Icon.width = 77;
                    Icon.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.IconI);
                    Icon.shader = Shader.Find("Unlit/Transparent Colored Circle");
                    break;
                default:
                    Icon.height = 77;
                    Icon.width = 77;
                    Icon.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.IconI);
                    Icon.shader = Shader.Find("Unlit/Transparent Colored");
                    break;
            }

            // With isLock, which defaults to true, an item whose IsVisiable is 0 has its texture
            // replaced by the texture named mfwwenhao; the shader chosen above is kept.
            if (isLock)
            {
                if (curconfig.IsVisiable == 0)
                {
                    Icon.width = 77;
                    Icon.height = 77;
                    Icon.mainTexture = ResManager.GetResouse<Texture2D>("mfwwenhao");
                }
            }


            // The quality badge is shown and filled only when Quality is above 0.
            xingjiSp.gameObject.SetActive(curconfig.Quality > 0);
            if (curconfig.Quality > 0)
            {
                ShopConfig.SetQulityInfo(xingjiSp, xingjiLabel, curconfig.Quality);
            }

        }
    }
}
