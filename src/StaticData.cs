/*
 * Holds fixed game tables as public readonly arrays on a Unity component. It has no methods, so
 * callers read every value by indexing an array. Many arrays are parallel: the same index in the
 * weapon arrays, the gem exchange pairs, the town hall arrays or the league arrays describes one
 * item. Their lengths and order must therefore change together, and an index past an array's end
 * throws IndexOutOfRangeException.
 */
using UnityEngine;

/// <summary>
/// readonly only stops the fields from being reassigned. Any caller holding an array can still
/// overwrite its elements, and every other reader of this component would then see the change.
/// </summary>
public class StaticData : MonoBehaviour {
    /// <summary>
    /// Eleven entries, rising from 0 at index 0 to 450 at index 10.
    /// </summary>
    public readonly int[] goldsForMatch = { 0, 10, 20, 30, 60, 75, 150, 170, 300, 380, 450 };

    /// <summary>
    /// Holds only eleven entries, while the weapon name and description arrays hold 21, so only
    /// weapon indices 0 to 10 have a value here. The values are not in order: index 0 holds 10 and
    /// index 10 holds 0.
    /// </summary>
    public readonly int[] weaponSpriteIds = { 10, 2, 8, 1, 11, 9, 6, 14, 3, 7, 0 };
    /// <summary>
    /// 21 entries, the same count as weaponDescriptionEn, weaponPersianName and weaponEnglishName.
    /// Some entries are joined from pieces around "\n", so they show on extra lines.
    /// </summary>
    public readonly string[] weaponDescription = {
        "يه سنگ گرانيتی ساده، فقط بايد با کش پرتابش کنی",
        "کمانی بزرگ که فقط بايد نشونه بگيری و شليک کنی",
        "بعد از پرتاب حتما فعالش کنين تا ۳ تا سنگ پر قدرت" + "\n" + " به سمت هدف حرکت کنن",
        "دقيقا ۳ ثانيه بعد از پرتاب منفجر ميشه",
        "بعد از پرتاب هر وقت خواستی ميتونی منفجرش کنی",
        "بعد از فعال شدن، تبديل ميشه به ۳ تا ديناميت که بعد" + "\n" + " از ۳ ثانيه منفجر ميشن",
        "همان کمان است، بعد از برخورد با هرچيزی منفجر ميشه",
        "به هر جايی ميچسبه، فقط بايد بعدش چيزی بهش بخوره تا منفجر بشه",
        "بعد از برخورد با قلعه حريف ميتونی بکشی سمت خودت",
        "بعضی وقتا صدا خيلی قويتر از انفجار عمل ميکنه، اونم ۳ برابر!" + "\n" + " اگه بخوای ميتونی امواج رو به " + "\n" + "يه سمت متمرکز کنی",
        "بعد از پرتاب و ثابت شدن چراغ، منتظر يه اتفاق خيلی بزرگ باش",
        "کمانی که با اولین برخورد به آتش میکشد.",
        "آتش زدن تمام چیزهایی که در اطراف هستند. فقط اشاره کن تا منفجر بشه.",
        "این بمب به ۵ جسم نزدیک خودش متصل میشه، اگر زیاد متصل بمونه به ۵ تا، حتماً منفجر میشه.",
        "اگر هر ۳ بر این هرم فعال بشه، هیچکس از آتش در امان نخواهد بود!",
        "این وسیله اگر به جایی بچسبه، از جایی که هیچکس ازش خبر نداره، لیزری در همون جهت شلیک میشه!",
        "بارانی از آتش بر سر قلعه حریفان بریزید.",
        "اگر در جایی ساکن شود، رعدی عظیم به ملاقاتش خواهد رفت.",
        "گلوله\u200Cهای آتش را چندین بار به سمت قلعه حریف پرتاب کنید.",
        "منابع نامحدود آتش در داخل این بمب نهفته است، فقط به اندکی ضربه برای خروج این منابع نیاز است.",
        "منبع اصلی رعد و برق در داخل این بمب قرار دارد، رعد را در اختیار بگیرید و حریفان را نابود کنید."
    };
    /// <summary>
    /// The same 21 weapon slots; an embedded "\n" splits a long entry over two or three lines.
    /// </summary>
    public readonly string[] weaponDescriptionEn = {
        "A simple granite stone, throw it with a slingshot",
        "A gigantic bow just aim & fire",
        "Make sure to active it after you've thrown it,\n to have 3 powerful stone going to the target",
        "It explodes 10 seconds after you've thrown it",
        "After you thrown it you can blow it up anytime",
        "After Activation throws 3 dynamites & they\n explode in 3 seconds",
		"Aim, Fire, boom",
		"Sticks to any place hit it afterward\n you have a nice explosion",
		"Grabs a block then you can pull it out of the structure",
		"Destroy castles with 3 destructive sound waves",
		"Throw and wait for a steady red light\n and see what happens ",
		"What about a bow with fire arrows?",
		"It burns everything around. just a simple\n touch and it explodes.",
		"it will damage the first 5 things that come across,\n if it stays enough in contact with them, this will blow.",
		"Triger all 3 side of it, no one could\n escape from its fire!",
		"Call out for a laser in its direction! just stick it somewhere!",
		"Make it rain but fire instead .",
		"throw the beacon at the right spot \nthunderbolt takes care of the rest .",
		"5 fireballs just for your beloved enemy castles.",
		"Unlimited amount of fire & explosives\n under your fingertips.",
		"A bomb having the heart of storm in it,\n it just shoots randomly"
    };

    public readonly string[] weaponPersianName = {
        "ﺖﯿﻧﺍﺮﮔ", "ﮒﺭﺰﺑ ﻥﺎﻤﮐ", "ﮓﻨﺳ۳", "ﺐﻤﺑ", "ﮏﺠﻧﺭﺎﻧ", "ﮓﻨﺳ ﺖﯿﻣﺎﻨﯾﺩ", "ﮏﺷﻮﻣ", "ﻥﺎﺒﺴﭼ ﺐﻤﺑ", "ﻩﺰﯿﻧ", "ﯽﺗﻮﺻ ﺐﻤﺑ", "ﯽﯾﺍﻮﻫ ﻪﻠﻤﺣ", "ﺶﺗﺁ ﻥﺎﻤﮐ", "ﺶﺗﺁ ﺐﻤﺑ", "ﺐﻤﺑ ﺪﻋﺭ", "ﺶﺗﺁ ﻡﺮﻫ", "ﺭﺰﯿﻟ", "ﺰﯾﺭ ﺶﺗﺁ", "ﺪﻋﺭ", "ﻥﺯ ﺶﺗﺁ", "ﻦﮑﻓﺍ ﺶﺗﺁ", "ﻦﮑﻓﺍ ﺪﻋﺭ"
    };
    /// <summary>
    /// Parallel by index to weaponPersianName, with 21 entries each; for example, index 3 is
    /// "Bomb".
    /// </summary>
    public readonly string[] weaponEnglishName = {
        "Granite", "Giant Arrow", "Stone Spike", "Bomb", "Granade", "Dynamite Granite", "Missile", "Sticky bomb", "Spear", "Sound Bomb", "Air Strike", "Fire Arrow", "Fire Bomb", "Zapper" , "Pyramid of Fire", "LASER" , "Fire Pot", "Thunder", "Flame Thrower", "Fire Mega Bomb", "Thunder Bomb"
    };

    public readonly string[] materialPersianName = {
        "ﺏﻮﭼ", "ﮓﻨﺳ", "ﻦﻫﺁ", "ﺱﺎﻤﻟﺍ", "ﺰﺗﺭﺍﻮﮐ"
    };
    /// <summary>
    /// Five entries, index-matched with materialPersianName; index 2 is "Metal".
    /// </summary>
    public readonly string[] materialEnglishName = {
        "Wood", "Stone", "Metal", "Diamond", "Red Diamond"
    };

    /// <summary>
    /// Eleven entries like weaponSpriteIds, so weapons 11 to 20 have no entry here.
    /// </summary>
    public readonly string[] weaponPersianTypes = {
        "ﺶﮐ", "ﻮﮑﺳ", "ﺶﮐ", "ﭖﻮﺗ", "ﺶﮐ", "ﺶﮐ", "ﻮﮑﺳ", "ﭖﻮﺗ", "ﺶﮐ", "ﺶﮐ", "ﺶﮐ"
    };

    /// <summary>
    /// Paired by index with timesForGem, with six entries each.
    /// </summary>
    public readonly int[] gemsForTime = { 1, 50, 700, 4500, 8000, 15000 };
    /// <summary>
    /// The factors build counts of seconds from one minute to four weeks: 60, 3600, 86400, 604800,
    /// 1209600 and 2419200. For example, index 3 pairs 4500 with 604800.
    /// </summary>
    public readonly int[] timesForGem = { 60, 60 * 60, 60 * 60 * 24, 60 * 60 * 24 * 7, 60 * 60 * 24 * 7 * 2, 60 * 60 * 24 * 7 * 4 };

    /// <summary>
    /// Paired by index with goldsForGem, with seven entries each; index 2 pairs 50 with 10000.
    /// </summary>
    public readonly int[] gemsForGold = { 2, 10, 50, 250, 1200, 6000, 60000 };
    /// <summary>
    /// Powers of ten from 100 to 100000000; the largest still fits in an int, whose maximum is
    /// 2147483647.
    /// </summary>
    public readonly int[] goldsForGem = { 100, 1000, 10000, 100000, 1000000, 10000000, 100000000 };

    /// <summary>
    /// Seven entries, each ten times the one before it, starting from 25.
    /// </summary>
    public readonly int[] oilsForGem = { 25, 250, 2500, 25000, 250000, 2500000, 25000000 };

    /// <summary>
    /// Twelve entries: indices 0 and 1 are empty and index 11 is "-". Aligned with
    /// goldsForTownHallUpdate, so index 2 pairs "10s" with 1000.
    /// </summary>
    public readonly string[] townHallUpdateTimeStrings = { string.Empty, string.Empty, "10s", "3h", "1d", "2d", "4d", "6d", "8d", "10d", "14d", "-" };

    /// <summary>
    /// Ten entries: empty at index 0 and "-" at index 9.
    /// </summary>
    public readonly string[] barracksUpdateTimeStrings = { string.Empty, "10s", "15m", "2h", "4h", "16h", "2d", "5d", "10d", "-" };

    public readonly string[] labUpdateTimeStrings = { string.Empty, "30m", "5h", "12h", "1d", "2d", "4d", "5d", "6d", "-" };

    /// <summary>
    /// Zero at indices 0, 1 and 11, the same slots whose time strings are empty or "-".
    /// </summary>
    public readonly int[] goldsForTownHallUpdate = { 0, 0, 1000, 4000, 25000, 150000, 750000, 1200000, 2000000, 3000000, 4000000, 0 };

    /// <summary>
    /// Fourteen entries: empty at index 0 and "-" at index 13.
    /// </summary>
    public readonly string[] goldMineUpdateTimeStrings = { string.Empty, "10s", "1m", "15m", "1h", "2h", "6h", "12h", "1d", "2d", "3d", "4d", "5d", "-" };

    /// <summary>
    /// Eighteen entries, aligned with leagueNames, leagueNamesEN, trophyMinimum and trophyMaximum;
    /// indices 0 and 1 share "l0".
    /// </summary>
    public readonly string[] leagueSpriteNames = { "l0", "l0", "l1_1", "l1_2", "l1_3", "l2_1", "l2_2", "l2_3", "l3_1", "l3_2", "l3_3", "l4_1", "l4_2", "l4_3", "l5_1", "l5_2", "l5_3", "l6_1" };
    public readonly string[] leagueNames = {
        "ﮓﯿﻟ ﻥﻭﺪﺑ", "ﮓﯿﻟ ﻥﻭﺪﺑ", "۳ ﺖﺸﺧ", "۲ ﺖﺸﺧ", "۱ ﺖﺸﺧ", "۳ ﺮﺟﺁ", "۲ ﺮﺟﺁ", "۱ ﺮﺟﺁ", "۳ ﻦﻫﺁ", "۲ ﻦﻫﺁ", "۱ ﻦﻫﺁ", "۳ ﻼﻃ", "۲ ﻼﻃ", "۱ ﻼﻃ", "۳ ﻥﺎﻣﺮﻬﻗ", "۲ ﻥﺎﻣﺮﻬﻗ", "۱ ﻥﺎﻣﺮﻬﻗ", "ﻪﻧﺎﺴﻓﺍ"
    };
    /// <summary>
    /// For example, index 4 is "Wood 1", with sprite "l1_3".
    /// </summary>
    public readonly string[] leagueNamesEN = {
        "No League", "No League", "Wood 3", "Wood 2", "Wood 1", "Bronze 3", "Bronze 2", "Bronze 1", "Silver 3", "Silver 2", "Silver 1", "Gold 3", "Gold 2", "Gold 1", "Diamond 3", "Diamond 2", "Diamond 1", "Master"
    };

    /// <summary>
    /// Together with trophyMaximum, each index gives an inclusive range. For example, 1450 lies in
    /// 1400..1599, which is index 4. Ranges are 100 wide at indices 2 and 3 and 200 wide from index
    /// 4 to 16.
    /// </summary>
    public readonly int[] trophyMinimum = {0,0,1200, 1300, 1400, 1600, 1800, 2000, 2200, 2400, 2600, 2800, 3000, 3200, 3400, 3600, 3800, 4000 };
    /// <summary>
    /// From index 1 to 17 each range starts one above the previous maximum. Index 0 covers only 0,
    /// which index 1 also covers, and no index matches a value above 10000.
    /// </summary>
    public readonly int[] trophyMaximum = {0,1199,  1299, 1399, 1599, 1799, 1999, 2199, 2399, 2599, 2799, 2999, 3199, 3399, 3599, 3799, 3999, 10000 };
}
