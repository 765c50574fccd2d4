/*
 * Supplies random loading-screen tip lines in the player's language. InitList fills six static
 * lists with pairs of Chinese and English text. GetTipWord picks one list by a number from 1 to 6,
 * and GetRandomWord draws one pair from it at random. GetRandomWord returns the Chinese text when
 * the system language is any Chinese variant, and the English text otherwise. The lists are shared
 * static state and start empty, so InitList has to run before GetTipWord can return anything but
 * an empty string.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingWord
{
    /// <summary>
    /// Each entry is a two-element array with the Chinese text at index 0 and the English text at
    /// index 1. GetRandomWord returns an empty string for an entry of any other length. This list
    /// is drawn by GetTipWord(1), and each following list matches the next type number up to 6.
    /// </summary>
    public static List<string[]> TipWordList_1 = new List<string[]>();
    public static List<string[]> TipWordList_2 = new List<string[]>();
    public static List<string[]> TipWordList_3 = new List<string[]>();
    public static List<string[]> TipWordList_4 = new List<string[]>();
    public static List<string[]> TipWordList_5 = new List<string[]>();
    public static List<string[]> TipWordList_6 = new List<string[]>();

    /// <summary>
    /// Appends every tip pair without clearing the lists first, so each call adds the full set
    /// again. A second call doubles every entry, which leaves each tip's odds unchanged while the
    /// lists grow.
    /// </summary>
    public static void InitList() {
        // Chinese comes first and English second; GetRandomWord depends on this order when it
        // chooses by system language.
        TipWordList_1.Add(new string[] { "波拉哩星球正在构建中……", "Polary star is being built…" });
        TipWordList_1.Add(new string[] { "波拉哩星球正在诞生……", "Polary star is coming on the way…" });
        TipWordList_2.Add(new string[] { "正在建立通往波拉哩星的时空隧道……", "Building space-time tunnel to Polary star…" });
        TipWordList_2.Add(new string[] { "通往波拉哩星的时空列车光速行驶中……", "Space-time train to Polary star is running at the speed of light..." });
        TipWordList_2.Add(new string[] { "通往波拉哩星的时空之门正在开启……", "Space-time door to Polary star is being opened…" });
        TipWordList_2.Add(new string[] { "正在开启通往波拉哩星的时空之门……", "Opening space-time door to Polary star…" });
        TipWordList_2.Add(new string[] { "前往波拉哩星的旅客请注意，飞船马上起飞！", "Attention please!Passengers to Polary star! The airship is taking off!" });
        TipWordList_2.Add(new string[] { "旋转的时空隧道将带你抵达波拉哩星…", "The spinning space-time tunnel will take you to Polary star…" });
        TipWordList_2.Add(new string[] { "穿过这片星云，马上抵达波拉哩星！", "Flying through this star cloud, we are arriving at Polary star!" });
        TipWordList_2.Add(new string[] { "飞船即将抵达波拉哩星，请稍等……", "The airship is arriving at Polary star. Please wait a second…" });
        TipWordList_2.Add(new string[] { "请您系好安全带！飞船马上驶往波拉哩星……", "Please fasten your safety belt! The airship is flying to Polary star…" });
        TipWordList_2.Add(new string[] { "大拇指&食指就位，马上前往波拉哩星！", "Thump and forefinger are ready to fly to Polary star!" });
        TipWordList_3.Add(new string[] { "正在前往波拉哩星……", "Flying to Polary star…" });
        TipWordList_3.Add(new string[] { "飞一般的加速中……", "Speeding up like flying…" });
        TipWordList_3.Add(new string[] { "开始加速……", "Starting to speed up…" });
        TipWordList_3.Add(new string[] { "波拉哩星目前正在打扫卫生，请稍等……", "Polary star is making cleaning now.Please wait a second…" });
        TipWordList_3.Add(new string[] { "球球们正在清扫战场……请稍等……", "Balls are clearing up the battle field…Please wait a second…" });
        TipWordList_3.Add(new string[] { "五倍加速中……", "Speeding up with 5-times speed…" });
        TipWordList_4.Add(new string[] { "开始登陆波拉哩星……", "Starting to landing on Polary star..." });
        TipWordList_4.Add(new string[] { "开始扫描波拉哩星……", "Starting to scanning Polary star..." });
        TipWordList_4.Add(new string[] { "开始偷瞄波拉哩星……", "Starting to peeping Polary star..." });
        TipWordList_4.Add(new string[] { "开始巡视波拉哩星……", "Starting to inspect Polary star..." });
        TipWordList_4.Add(new string[] { "开始环视波拉哩星……", "Starting to look around Polary star..." });
        // This list mixes fortune-telling lines with character activity lines. Every entry has the
        // same chance of being drawn.
        TipWordList_5.Add(new string[] { "咯洛洛正在为你占卜……大吉！", "Cololo is divining for you…Highly auspicious" });
        TipWordList_5.Add(new string[] { "咯洛洛正在为你占卜……狗屎运！", "Cololo is divining for you…Dog-shit luck!" });
        TipWordList_5.Add(new string[] { "咯洛洛正在为你占卜……鸿运当头!", "Cololo is divining for you…You are on a roll!" });
        TipWordList_5.Add(new string[] { "咯洛洛正在为你占卜……天上掉馅饼！", "Cololo is divining for you…Good luck dropping from heaven!" });
        TipWordList_5.Add(new string[] { "咯洛洛正在为你占卜……贵友相助！", "Cololo is divining for you…God will help you!" });
        TipWordList_5.Add(new string[] { "咯洛洛正在为你占卜……好运连连！", "Cololo is divining for you…Good luck in a row!" });
        TipWordList_5.Add(new string[] { "咯洛洛正在为你占卜……天降大任！", "Cololo is divining for you…Good opportunity!" });
        TipWordList_5.Add(new string[] { "咯洛洛正在欺负希哩哩…哇！哭了！", "Cololo is bullying Hilili…Wow! She is crying…" });
        TipWordList_5.Add(new string[] { "塔坦正在制作赛季奖章……", "Tatan is making season medals…" });
        TipWordList_5.Add(new string[] { "咕噜咕噜正在擦圣衣…锃亮锃亮哒……", "Kulukulu is rubbing the stole…Shiny like new..." });
        TipWordList_5.Add(new string[] { "库库巴正在练习中吐……", "Kukuba is practising medium spitting…" });
        TipWordList_5.Add(new string[] { "咯洛洛正在设计新款圣衣……", "Cololo is designing new styled stole…" });
        TipWordList_5.Add(new string[] { "咕噜咕噜玩捉迷藏游戏迷路了……", "Kulukulu lost his way when playing hide-and-seek…" });
        TipWordList_5.Add(new string[] { "咕噜咕噜正在磨剑，磨啊磨啊…睡着了…", "Kulukulu is brushing his sword, brushing and brushing and falling into sleep…" });
        TipWordList_5.Add(new string[] { "咯洛洛正在偷吃哈塔的甜甜圈，诶嘿嘿～", "Cololo is secretly eating Hada's donuts, hehe~" });
        TipWordList_5.Add(new string[] { "咯洛洛正在数今天新增的粉丝……", "Cololo is counting his today-newly-added fans…" });
        TipWordList_5.Add(new string[] { "库库巴正在运送宝藏……", "Kukuba is shipping treasures…" });
        TipWordList_5.Add(new string[] { "咕噜咕噜正在练习四分身……", "Kulukulu is practising four-part dividing…" });
        TipWordList_5.Add(new string[] { "库库巴正在组建魔王战队……", "Kukuba is building Demon troop…" });
        TipWordList_5.Add(new string[] { "咯洛洛顺手把香蕉皮丢在了路边，然后……", "Cololo threw the banana peel onto the road side by the way, and then…" });
        TipWordList_5.Add(new string[] { "塔坦正在做瑜伽，最近好像又胖了……", "Tatan is doing yoga. He seems fatter recently…" });
        TipWordList_5.Add(new string[] { "塔坦正忙着埋藏宝箱……", "Tatan is busy burying his treasure chest…" });

        TipWordList_6.Add(new string[] { "粉丝们已经就位，期待你的到来…", "Fans are all set to wait for you…" });
        TipWordList_6.Add(new string[] { "粉丝们正在准备迎接您的到来…", "Fans are preparing to welcome your coming…" });
        TipWordList_6.Add(new string[] { "粉丝们正在尖叫，期盼你的到来！", "Fans are screaming to look forward to your coming!" });
        TipWordList_6.Add(new string[] { "粉丝们欢呼雀跃，等你来噢~", "Fans are cheering to wait for your coming~" });
        TipWordList_6.Add(new string[] { "球友们正在等你，火速加入吧！", "Ball fans are waiting for your joining!" });
        TipWordList_6.Add(new string[] { "目前战况激烈，期待您的精彩表现……", "Now the battle is very fierce! Expect your wonderful performance…." });
        TipWordList_6.Add(new string[] { "球友们都沸腾了~只等你的加入呢~", "Ball fans are excited like boiling~Just for your joining~" });
        TipWordList_6.Add(new string[] { "哈塔正在啃棒棒糖…咯哒！硌掉了一颗牙！", "Hada is gnawing a lollipop…Luoda! One tooth drops!" });
        TipWordList_6.Add(new string[] { "哈塔正在舔棒棒糖~", "Hada is licking a lollypop~" });
        TipWordList_6.Add(new string[] { "哈塔正在吃鱼汉堡，一只猫咪跑了过来，喵~", "Hada is eating fish hamburger.A cat is running over,mew~" });
        TipWordList_6.Add(new string[] { "希哩哩正在合成新的圣衣……", "Hilili is sythesizing new stole…" });
        TipWordList_6.Add(new string[] { "希哩哩正在勤奋的编曲……", "Hilili is making efforts to compose a tune..." });
        TipWordList_6.Add(new string[] { "菲露露正在统计今天的小红花……", "Philulu is counting red flowers today…" });
        TipWordList_6.Add(new string[] { "希哩哩喝了杯大麦茶，开始练声啦，好好听～", "Hilili drank a cup of barley tea.She began to train voice. Sounds so great~" });
        TipWordList_6.Add(new string[] { "菲露露正在涂眼睫毛，嗯，美美哒～", "Philulu is putting on mascara.Um, so beautiful~" });
        // The Chinese text ends with a no-break space (U+00A0), which is returned as part of the
        // tip; the English text has none.
        TipWordList_6.Add(new string[] { "魔法屋中，菲露露正在插花……\u00A0", "In the magic house, Philulu is arranging flowers…" });
        TipWordList_6.Add(new string[] { "哈塔边嗑瓜子边听咕噜咕噜讲冒险故事，哇，好多牛飞起来啦～", "Hada is cracking seeds while Kulukulu is telling stories to him.Wow, many cows are flying in the sky" });
        TipWordList_6.Add(new string[] { "咯～哈塔打了个饱嗝，今天又吃多了……", "Co…Hata hiccupped.Today he had too much…" });
        TipWordList_6.Add(new string[] { "数着漫天的繁星，菲露露觉得浪漫极了……", "Philulu feels it so romantic to counting numerous stars in the sky..." });
        // The Chinese text again ends with a no-break space that is kept in the returned string.
        TipWordList_6.Add(new string[] { "望着天空大朵的云彩，哈塔流起了口水……\u00A0", "Hata is drooling watching clouds in the sky…" });
        TipWordList_6.Add(new string[] { "希哩哩正在咬手指……", "Hilili is biting her fingers…" });
        TipWordList_6.Add(new string[] { "菲露露正在自拍……", "Philulu is taking selfies…" });
    }

    /// <summary>
    /// 获取温馨提示
    /// </summary>
    public static string GetTipWord(int type) {
        // Maps the number straight to a list: 1 to 6 select TipWordList_1 to TipWordList_6. Any
        // other value, such as 0, 7 or a negative number, falls through to the empty string.
        switch (type) {
            case 1:
                return GetRandomWord(TipWordList_1);
            case 2:
                return GetRandomWord(TipWordList_2);
            case 3:
                return GetRandomWord(TipWordList_3);
            case 4:
                return GetRandomWord(TipWordList_4);
            case 5:
                return GetRandomWord(TipWordList_5);
            case 6:
                return GetRandomWord(TipWordList_6);
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns an empty string for a null or empty list, and also when the drawn entry is null or
    /// does not hold exactly two strings.
    /// </summary>
    static string GetRandomWord(List<string[]> list) {
        if (null != list && list.Count > 0) {
            string[] word = null;
            // UnityEngine.Random.Range with int arguments excludes the upper bound. For a list of
            // 5 entries the index runs from 0 to 4, giving each entry a 1 in 5 chance.
            int index = Random.Range(0, list.Count);
            // Falls back to the first entry if the index is not below Count.
            if (index < list.Count) {
                word = list[index];
            }
            else {
                word = list[0];
            }

            if (null != word && word.Length == 2) {
                // Chinese, ChineseSimplified and ChineseTraditional all select index 0. Every
                // other language, including Unknown, gets the English text at index 1.
                if (Application.systemLanguage == SystemLanguage.Chinese
                    || Application.systemLanguage == SystemLanguage.ChineseSimplified
                    || Application.systemLanguage == SystemLanguage.ChineseTraditional) {
                    return word[0];
                }
                else {
                    return word[1];
                }
            }
        }

        return string.Empty;
    }
}
