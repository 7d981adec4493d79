/*
 * Keeps one shared instance holding two tables that map a key phrase to display text, one Chinese
 * and one English. Both tables are filled once when the instance is built. getWord looks up the
 * key in the table chosen by isCn, which is private and is not changed in this class, so lookups
 * go to the Chinese table. A missing key returns a marker string instead of throwing.
 */
using System;
using System.Collections.Generic;

public class Lang {
    private Dictionary<String, String> cn = new Dictionary<String, String>();
    private Dictionary<String, String> eng = new Dictionary<String, String>();
    private bool isCn = true;

    /// <summary>
    /// Built by the static initializer, so the tables are filled before Instance can return the
    /// object.
    /// </summary>
    private static Lang _instance = new Lang();
    private Lang() {
        // init uses Dictionary.Add, so calling the public init a second time throws
        // ArgumentException on the first duplicate key.
        init();
    }

    public static Lang Instance() {
        return _instance;
    }

    //初始化
    public void init() {
        // Keys are uppercase English phrases. Both tables hold the same 50 keys, and order in the
        // source does not matter for lookup.
        cn.Add("COIN VALUE", "金币价值");
        cn.Add("FLIP BOOST", "翻转提升");
        cn.Add("WATCH", "观看");
        cn.Add("UPGRADE", "升级");
        cn.Add("SETTINGS", "设定");
        cn.Add("SOUND", "声音");
        cn.Add("VIBRATION", "震动");
        cn.Add("SENSITIVITY", "灵敏度");
        cn.Add("BOAT COLLECTION", "船收集");
        cn.Add("WHOOPS", "哎呀！");
        cn.Add("DRAG TO CONTROL BOAT IN AIR", "拖曳控制船在空中");
        cn.Add("REWARD", "奖励");
        cn.Add("COLLECT", "收集");
        cn.Add("RELEASE TO STOP FLIPPING", "释放停止翻转");
        cn.Add("MORE FLIPS GIVE HIGHER SPEED BOOST", "更多翻转提供更高的速度提升");
        cn.Add("WIN THE RACE TO ADVANCE", "赢得比赛");
        cn.Add("TRY", "尝试");
        cn.Add("BUY", "买");
        cn.Add("BOOST", "提升");
        cn.Add("SUPER FLIP", "超级翻转");
        cn.Add("DEBUG CONSOLE", "调试控制台");
        cn.Add("RAMP JUMP BOOST", "斜坡跳升");
        cn.Add("TUTORIAL SLOWDOWN", "教程速度变慢");
        cn.Add("AIR SENSITIVITY", "空气灵敏感");
        cn.Add("ACCELERATION", "加速");
        cn.Add("MINIMUM SPEED", "最低速度");
        cn.Add("MAX TURN ANGLE", "最大转角");
        cn.Add("DRAG", "拖动");
        cn.Add("SPEED MULTIPLIER", "速度倍增器");
        cn.Add("GEMS", "宝石");
        // The escaped apostrophe is the same as a plain one, so "TODAY'S MISSIONS" matches.
        cn.Add("TODAY\'S MISSIONS", "今天的任务");
        cn.Add("NEW MISSIONS AVAILABLE", "新任务可用！");
        cn.Add("NEXT", "再来一次");
        cn.Add("OK", "好的");
        cn.Add("NEW MISSIONS IN", "新的任务");
        cn.Add("NEW TRACK UNLOCKED", "新轨道解锁");
        cn.Add("PRACTICE RACE", "实践比赛");
        cn.Add("SHIP UNLOCKED", "船已解锁");
        cn.Add("LOVE THE GAME", "喜欢这个游戏吗");
        cn.Add("RATE", "评估");
        // The key has no space and must be passed exactly like this, since the default comparer is
        // case-sensitive and ordinal.
        cn.Add("NOTHANK", "不了，谢谢");
        cn.Add("PLAY", "开始");
        cn.Add("PRACTICE COMPLETE", "练习完成!");
        cn.Add("POSITION", "位置");
        cn.Add("LUCKY FIND", "幸运地发现！");
        cn.Add("GET", "得到");
        cn.Add("TAP TO OPEN", "点击开启");
        cn.Add("HOLD FOR SPEED", "保持速度");
        cn.Add("HOLD TO FLIP", "暂存");
        cn.Add("RELEASE NOW", "现在放手");

        // An English value can differ from its key in case or punctuation, for example "WHOOPS"
        // becomes "Whoops!", so callers should show the returned value, not the key.
        eng.Add("COIN VALUE", "COIN VALUE");
        eng.Add("FLIP BOOST", "FLIP BOOST");
        eng.Add("WATCH", "WATCH");
        eng.Add("UPGRADE", "UPGRADE");
        eng.Add("SETTINGS", "SETTINGS");
        eng.Add("SOUND", "SOUND");
        eng.Add("VIBRATION", "VIBRATION");
        eng.Add("SENSITIVITY", "Sensitivity");
        eng.Add("BOAT COLLECTION", "BOAT COLLECTION");
        eng.Add("WHOOPS", "Whoops!");
        eng.Add("DRAG TO CONTROL BOAT IN AIR", "DRAG TO CONTROL BOAT IN AIR");
        eng.Add("REWARD", "Reward");
        eng.Add("COLLECT", "COLLECT");
        eng.Add("RELEASE TO STOP FLIPPING", "RELEASE TO STOP FLIPPING");
        eng.Add("MORE FLIPS GIVE HIGHER SPEED BOOST", "MORE FLIPS GIVE HIGHER SPEED BOOST");
        eng.Add("WIN THE RACE TO ADVANCE", "WIN THE RACE TO ADVANCE");
        eng.Add("TRY", "Try");
        eng.Add("BUY", "BUY");
        eng.Add("BOOST", "BOOST");
        eng.Add("SUPER FLIP", "SUPER FLIP");
        eng.Add("DEBUG CONSOLE", "Debug console");
        eng.Add("RAMP JUMP BOOST", "RAMP JUMP BOOST");
        eng.Add("TUTORIAL SLOWDOWN", "Tutorial slowdown");
        eng.Add("AIR SENSITIVITY", "Air sensitivity");
        eng.Add("ACCELERATION", "Acceleration");
        eng.Add("MINIMUM SPEED", "Minimum speed");
        eng.Add("MAX TURN ANGLE", "Max turn angle");
        eng.Add("DRAG", "Drag");
        eng.Add("SPEED MULTIPLIER", "Speed multiplier");
        eng.Add("GEMS", "Gems");
        eng.Add("TODAY\'S MISSIONS", "TODAY'S MISSIONS");
        eng.Add("NEW MISSIONS AVAILABLE", "New missions available!");
        eng.Add("NEXT", "NEXT");
        eng.Add("OK", "OK");
        eng.Add("NEW MISSIONS IN", "New missions in");
        eng.Add("NEW TRACK UNLOCKED", "NEW TRACK UNLOCKED");
        // This entry sits in a different position than in the Chinese table, which has no effect
        // on lookup.
        eng.Add("HOLD FOR SPEED", "HOLD FOR SPEED");
        eng.Add("PRACTICE RACE", "PRACTICE RACE");
        eng.Add("SHIP UNLOCKED", "Ship unlocked!");
        eng.Add("LOVE THE GAME", "Love the game?");
        eng.Add("RATE", "RATE");
        eng.Add("NOTHANK", "No, Thanks");
        eng.Add("PLAY", "Play");
        eng.Add("PRACTICE COMPLETE", "PRACTICE COMPLETE!");
        eng.Add("POSITION", "POSITION");
        eng.Add("LUCKY FIND", "LUCKY FIND!");
        eng.Add("GET", "GET");
        eng.Add("TAP TO OPEN", "Tap to Open");
        eng.Add("HOLD TO FLIP", "HOLD TO FLIP");
        eng.Add("RELEASE NOW", "RELEASE NOW!");
    }


    /// <summary>
    /// The int is turned into its decimal text, so 5 is looked up as "5". No key filled in init is
    /// numeric, so with these entries this overload returns "404".
    /// </summary>
    public string getWord(int key) {
        string tkey = key.ToString();
        // A miss in the chosen table does not fall back to the other language.
        if (isCn) {
            if (cn.ContainsKey(tkey)) {
                return cn[tkey];
            }
        } else {
            if (eng.ContainsKey(tkey)) {
                return eng[tkey];
            }
        }
        // This marker differs from the string overload's "404Nofund", which tells callers which
        // overload missed.
        return "404";
    }

    /// <summary>
    /// The match is exact: "Sound" misses and returns "404Nofund", while "SOUND" finds its text. A
    /// null key makes ContainsKey throw ArgumentNullException.
    /// </summary>
    public string getWord(string key) {
        if (isCn) {
            if (cn.ContainsKey(key)) {
                return cn[key];
            }
        } else {
            if (eng.ContainsKey(key)) {
                return eng[key];
            }
        }
        return "404Nofund";
    }
}
