/*
 * Stores the game's on-screen text in English and Farsi and returns the version for the current
 * language. Awake fills the dictionaries: general messages are keyed by ShowableMessages, tutorial
 * lines by ShowableMessagesTutorial, and block stat titles by short lowercase strings. It then
 * sets CurrentLanguage from the saved "language" preference. Other code reaches the component
 * through the static Instance property, which caches it until removeInstance clears the cache.
 * GetText, GetTextForTutorial and GetBlockTitle each switch on CurrentLanguage and read the
 * matching dictionary, and Farsi text goes through PersianParser.FixedPersian before it is
 * returned. Block names and descriptions live in static arrays indexed by block number, with slot
 * 0 kept as a placeholder.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scene component that holds all lookup tables as instance fields, while the block arrays are
/// static. Lookups only work after this component's Awake has run on the instance that Instance
/// returns. If Instance is read from another object's Awake before this one has run, it returns a
/// component whose dictionaries are still empty, and every lookup then throws.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// Decides which dictionary every getter reads. Awake sets it from PlayerPrefs, and because it
    /// is a public field, changing it later switches all later lookups at once. This class only
    /// reads the "language" preference in Awake and never writes it, so a change made here is not
    /// saved by anything in this class.
    /// </summary>
    public LanguageEnum CurrentLanguage;
    /// <summary>
    /// Cache for the Instance property. It stays null until the first read of Instance, and
    /// removeInstance sets it back to null.
    /// </summary>
    private static LanguageManager instance;
    /// <summary>
    /// Farsi general messages. They are stored raw, and GetText runs them through
    /// PersianParser.FixedPersian unless the caller passes fix as false. setFarsiDic fills it with
    /// Add, so adding the same key twice throws an ArgumentException during Awake.
    /// </summary>
    private Dictionary<ShowableMessages, string> FarsiDic = new Dictionary<ShowableMessages, string>();
    /// <summary>
    /// English general messages, returned as stored because GetText ignores the fix flag for
    /// English. A ShowableMessages member with no entry here makes GetText throw a
    /// KeyNotFoundException whenever English is the current language.
    /// </summary>
    private Dictionary<ShowableMessages, string> EnglishDic = new Dictionary<ShowableMessages, string>();

    /// <summary>
    /// Farsi stat titles for blocks, keyed by ordinal, case-sensitive strings. It has the same
    /// eight keys as EnglishBlockTitles, so a key that exists in only one of the two dictionaries
    /// works in one language and throws in the other.
    /// </summary>
    private Dictionary<string, string> FarsiBlockTitles = new Dictionary<string, string>();
    /// <summary>
    /// English stat titles for blocks, filled in setEnglishDic with the same eight lowercase keys
    /// as FarsiBlockTitles.
    /// </summary>
    private Dictionary<string, string> EnglishBlockTitles = new Dictionary<string, string>();

    /// <summary>
    /// Farsi tutorial lines. Both tutorial dictionaries are filled inside setFarsiDic, not split
    /// between the two setup methods, so leaving out the setFarsiDic call would leave the tutorial
    /// empty in both languages.
    /// </summary>
    private Dictionary<ShowableMessagesTutorial, string> FarsiTutorial = new Dictionary<ShowableMessagesTutorial, string>();
    /// <summary>
    /// English tutorial lines, filled in setFarsiDic right after the Farsi ones, with one entry for
    /// each of the 44 ShowableMessagesTutorial members.
    /// </summary>
    private Dictionary<ShowableMessagesTutorial, string> EnglishTutorial = new Dictionary<ShowableMessagesTutorial, string>();
    /// <summary>
    /// English block descriptions indexed by block number, with entries 1 to 7 holding text and
    /// entry 0 empty, so the number can be used directly as the index without subtracting one.
    /// Index i here describes the same block as blockNameEN[i], blockNameFA[i] and
    /// blockDescriptionFA[i], so all four arrays must be kept the same length and in the same
    /// order. The "\n" breaks are part of the displayed text.
    /// </summary>
    public static string[] blockDescriptionEN = {
        string.Empty, //dummy
        "Whenever a Weapon Come in Its Radius,\n It Will be Destroyed!",
        "Nothing Can be Burned in Its Radius!",
        "Everything Around This Block Will\n Have a Shield Protecting Them.",
        "It Will Heal Everything Around It,\n Every Time Something is Damaged.",
        "All Block and Plunk In Its Radius Will\n be Invisible And Have a Shield.",
        "Whenever a Weapon Come in Its Radius,\n Everything In Its Radius Will be Invulnerable.",
        "No Weapon Can Come in Its Radius."  };

    public static string[] blockDescriptionFA = {
        string.Empty, //dummy
        "هر وقت اسلحه\u200Cای وارد شعاع این بلوک شود، کاملاً نابود میشود.",
        "هر وقت چیزی در شعاع این بلوک آتش بگیرد، حتماً خاموش میشود!",
        "تمام مصالح و ساختمان\u200Cهای اطراف این بلوک، سپر دفاعی خواهند داشت.",
        "هر زمان چیزی در شعاع این بلوک ضربه بخورد، تمام مصالح و ساختمان\u200Cهای اطراف بهبود پیدا خواهد کرد.",
        "تمام مصالح اطراف این بلوک و خودش از دید دشمنان غیب خواهد شد.",
        "هر وقت اسلحه\u200Cای وارد شعاع این بلوک شود، همه چیز در شعاع این بلوک ضد ضربه می\u200Cشود.",
        "هیچ اسلحه\u200Cای نمی تواند وارد شعاع این بلوک شود."
    };

    /// <summary>
    /// Farsi block names, aligned by index with blockNameEN and the description arrays. Entry 0 is
    /// an empty string here, while the English array holds "none" in that slot.
    /// </summary>
    public static string[] blockNameFA = {
        string.Empty,
        "بلوک قرمز",
        "بلوک آبی",
        "بلوک قهوه ای",
        "بلوک سبز",
        "بلوک بنفش",
        "بلوک زرد",
        "بلوک ارغوانی"
    };

    // Do not Change This order!
    public static string[] blockNameEN = {
        "none",
        "Red Block",
        "Blue Block",
        "Brown Block",
        "Green Block",
        "Purple Block",
        "Yellow Block",
        "Cyan Block"
    };

    /// <summary>
    /// The two supported languages. English is 0 and Farsi is 1 because these are implicit enum
    /// values in declaration order. Each switch in this class has one case for each of these two
    /// members, and any other integer cast to the enum falls through to the default branch.
    /// </summary>
    public enum LanguageEnum
    {
        /// <summary>
        /// A new member here needs its own case in IsRTL, GetText, GetTextForTutorial and
        /// GetBlockTitle. Without those cases, IsRTL returns false and the three getters return
        /// their placeholder literal.
        /// </summary>
        English, Farsi
    }

    /// <summary>
    /// The name PatchManager compares with: LanguageManager.Language.English is LanguageEnum.English.
    /// </summary>
    public static class Language
    {
        /// <summary>
        /// A compile-time constant equal to LanguageEnum.English, so comparing it with
        /// CurrentLanguage behaves exactly like comparing against the enum member.
        /// </summary>
        public const LanguageEnum English = LanguageEnum.English;
    }

    /// <summary>
    /// Keys for the general message dictionaries. The member names are only keys: the stored text
    /// can differ from what the name suggests, as with Dimond, whose English text is "Gems". Values
    /// are implicit integers in declaration order, so inserting a member in the middle renumbers
    /// every member after it, which affects any code that stores or casts them as integers.
    /// </summary>
    public enum ShowableMessages
    {
        /// <summary>
        /// Adding a member here also requires an Add call in both setFarsiDic and setEnglishDic.
        /// Otherwise GetText throws a KeyNotFoundException for that member in whichever language
        /// has no entry.
        /// </summary>
        Worker,  Defence_shield , Daily_rewards, Check4daily_rewards, Buy_defense_shield,
        Shield12, Shield8, Shield2, Cooldown36, Cooldown24, Cooldown2, Cooldown, Cooldown_shield_expire, Hire_worker, No, Cant_hire,
        Invaders, Best, 
        Player, Defenders, Raiders, Full_gold_capacity, Full_oil_capacity, Shop, Contact_support, Daily_missions, Achievements, Best_castles, Next_league, Iron, Bronze, Silver,
        Gold, Platinum, Dimond, Legendary, Claim_rewards, Rank, Leagues_rewards, Lose_defense_shield, I_know, message, defence, news, attacks, more, Settings, social,
        credits, sounds, Inventory, time, gold, speed, Oil, OilGold_tickets, Goldmine, Get ,Boost, Information, Town_hall, Barrack, build, Armory, Ammo, Fire_Barrack, Upgrade,
        Oil_drill, Gold_storage, Oil_storage, Laboratory, Weekly_rewards, OK, finish_now , come_back , I_wont_go , level, Gold_loot_amount ,Trophy ,Invite_code,
        Invite_rewards, Email , Successful_defenses  ,Successful_attacks ,Attacks, Start_building , Cancel_building , Barracks ,Total_capacity , Resistance,
        Capacity ,Production_rates ,Town_hall_level, Gold_mines ,
        Gold_storages ,Oil_drills ,Oil_storages , Required_level4Update ,Weapons ,Granite ,Big_Bow ,Stones3 ,Bomb , Granade ,Dynamite_stone ,Rocket ,Sticky_bomb ,Spear,
        Sound_bomb ,Airstrike ,Fire_bow ,Firebomb ,Oil_jar, Oil_pump ,Igniter ,Fire_rain , lightning , Burner ,Flamethrower ,ThunderBomb ,
        Fire_Power ,Fire_duration ,Bullet_count , Build_cost ,Barracks_level, construction_time , required_Space , weight ,Impact_power ,Radius , Blast_power , cancel ,
        next , Attack , Attack_rewards , Delete_castle , Change_material , test_castle , save_castle , back, gem_consume_question, avatars, telegram, instagram, changeName,
        lang, contact, lang_change, Messages, chest_avatar, special_chest, discount, claim, forge, collect, repair, surrender,
        exit, defences_items, save_castle_data, castle_save_quest, Delete_wood, vip_description,free, finish, shard_chest, ticket_used,tickets, your_name, use, return_fast, not_now , illback, workers_busy, already_in_shield,
        shield_activated, preSlotRequired, slotAdding, no_more_worker, max_weight, overlap, health, capacity, townhallrequired, weapon_description, pulling_power, tresh_hold,
        explosion_count, no_gold_use_gem, no_oil_use_gem ,no_tickets_to_use ,total_attacks, in_castle, ready_to_build ,removed ,noblocks, no_resources_use_gem, succesfull , invalid_position,
        league_wood, league_bronze, league_silver, league_gold, league_diamond, league_master, no_league, upgrade_league,until_next  , inviter_question , inviter_description , sweet_start ,
        you_here ,i_am_here , reset_cooldown , facebook , discord, youtube , twitter , rate_us ,soon ,dontWant , updateTownHall, availableBlocks, usedBlocks
    }

    /// <summary>
    /// Keys for the tutorial dialogs. The numbers inside the names are labels only and skip some
    /// steps, such as state6_6 and state8_4. The enum values themselves run from 0 to 43 in
    /// declaration order.
    /// </summary>
    public enum ShowableMessagesTutorial
    {
        /// <summary>
        /// Each of the 44 members here has exactly one entry in FarsiTutorial and one in
        /// EnglishTutorial, added in setFarsiDic in the same order as declared here.
        /// </summary>
        state1_Introduce, state1_2_Introduce ,state2_town_hall_safe, state2_1_town_hall_safe, state2_2_town_hall_safe, state3_town_hall_defence, state3_1_town_hall_defence, state3_2_town_hall_defence,
        state3_2_2_town_hall_defence, state3_3_town_hall_defence, state3_4_town_hall_defence, state3_4_1_town_hall_defence, state3_5_town_hall_defence, state3_6_town_hall_defence,
        state4_basic_building, state4_1_basic_building, state4_2_basic_building, state4_2_1_basic_building, state4_3_basic_building, state4_3_1_basic_building, state4_4_basic_building,
        state4_4_1_basic_building, state5_build_barracks, state5_1_build_barracks, state5_2_build_barracks, state5_3_build_barracks, state5_4_build_barracks, state5_5_build_barracks,
         state6_make_weapon, state6_1_make_weapon, state6_2_make_weapon, state6_3_make_weapon, state6_4_make_weapon, state6_5_make_weapon,
         state6_7_make_weapon, state7_fire_bomb_gift, state_claim_fire_bomb_gift, state8_attack_castle, state8_1_attack_castle, state8_2_attack_castle, state8_3_attack_castle, state8_5_attack_castle, state8_6_attack_castle, stateEnd_attack_castle

    }
    /// <summary>
    /// Clears the cached component, so the next read of Instance searches the scene again. Because
    /// Instance tests the cache with ??, which checks the C# reference rather than Unity's
    /// overloaded null check, a cached component whose object has been destroyed is still returned
    /// until this method is called.
    /// </summary>
    public static void removeInstance()
    {
        instance = null;
    }

    /// <summary>
    /// Lazily finds the component and caches it on the first read. Later reads return the cached
    /// reference without searching again.
    /// </summary>
    public static LanguageManager Instance
    {
        // GameObject.Find returns null when no active object named "GameManager" exists, and
        // calling GetComponent on that null throws a NullReferenceException. If the object exists
        // but has no LanguageManager, GetComponent returns a null component that the next
        // assignment stores. In that case the cache stays effectively empty, and the next read
        // searches again.
        get { return instance ?? (instance = GameObject.Find("GameManager").GetComponent<LanguageManager>()); }
    }

    /// <summary>
    /// Tells callers whether the current language is written right to left: Farsi returns true and
    /// English returns false.
    /// </summary>
    public bool IsRTL()
    {
        // The final return after the switch covers any value outside the two named members, so
        // such values count as left to right.
        switch (CurrentLanguage)
        {
            case LanguageEnum.English:
                return false;
            case LanguageEnum.Farsi:
                return true;
        }
        // Reached only for a LanguageEnum value with no case above, for example (LanguageEnum)5
        // set through a cast.
        return false;
    }

    /// <summary>
    /// Decides the fallback language in Awake, used when no "language" preference has been saved.
    /// </summary>
    public bool isGooglePlay()
    {
        // Always returns true, so the ternary in Awake always yields "EN" as the default, and a
        // first launch with no saved preference starts in English.
        return true;
    }
    /// <summary>
    /// Unity calls Awake once for each component instance before its Start. The dictionaries must
    /// be filled here, before any getter runs. Running the setup a second time on the same instance
    /// would throw, because Dictionary.Add rejects keys that are already present.
    /// </summary>
    void Awake()
    {
        // setFarsiDic fills the Farsi messages, both tutorial dictionaries and the Farsi block
        // titles, and setEnglishDic fills the English messages and English block titles. Neither
        // method reads the other's output, so the call order does not matter, but both calls are
        // required.
        setFarsiDic();
        setEnglishDic();
        // Reads the saved language code, falling back to the result of isGooglePlay: "EN" when it
        // returns true and "FA" otherwise.
        string DefaultLang = PlayerPrefs.GetString("language", isGooglePlay() ?  "EN" : "FA");
        // The comparison is exact and case-sensitive. Only the exact string "EN" selects English,
        // and any other stored value, such as "FA", "en" or an empty string, selects Farsi.
        if (DefaultLang == "EN")
        {
            CurrentLanguage = LanguageEnum.English;
        }
        else
        {
            // The catch-all branch, so a saved value this method does not recognise always ends up
            // as Farsi rather than falling back to English.
            CurrentLanguage = LanguageEnum.Farsi;
        }
    }

    /// <summary>
    /// Despite its name, this method fills four dictionaries: FarsiTutorial, EnglishTutorial,
    /// FarsiBlockTitles and FarsiDic. It calls Add throughout, so repeating a key in any one
    /// dictionary throws an ArgumentException and ends Awake at that point.
    /// </summary>
    void setFarsiDic()
    {
        // Tutorial texts are stored raw. GetTextForTutorial always runs the Farsi text through
        // PersianParser.FixedPersian, with no option to skip it. The "\n" sequences are line
        // breaks inside the dialog text.
        FarsiTutorial.Add(ShowableMessagesTutorial.state1_Introduce, "سلام سرورم،\n خیلی وقته منتظرتون هستیم.\n وضع دهکده خیلی خرابه!");
        FarsiTutorial.Add(ShowableMessagesTutorial.state1_2_Introduce, "دشمن یه روز \nهم ما رو آروم نمیزاره!");
        FarsiTutorial.Add(ShowableMessagesTutorial.state2_town_hall_safe, "قبل از هر کاری \nساختمون شهرداری رو \nبه یه جای امن منتقل کنید");
        FarsiTutorial.Add(ShowableMessagesTutorial.state2_1_town_hall_safe, "اینجا دهکده رو ویرایش میکنیم");
        FarsiTutorial.Add(ShowableMessagesTutorial.state2_2_town_hall_safe, "شهرداری رو بیار اینجا");
        FarsiTutorial.Add(ShowableMessagesTutorial.state3_town_hall_defence, "چوب رو از اینجا انتخاب کن");
        FarsiTutorial.Add(ShowableMessagesTutorial.state3_1_town_hall_defence, "پایه ی ستون چوبی رو اینجا بزار");
        FarsiTutorial.Add(ShowableMessagesTutorial.state3_2_town_hall_defence, "اینجا رو انتخاب کن تا\n ستون ساخته شه");
        FarsiTutorial.Add(ShowableMessagesTutorial.state3_2_2_town_hall_defence, "بیا روی ساختمون رو هم امن کنیم!\n اینجا رو انتخاب کن");
        FarsiTutorial.Add(ShowableMessagesTutorial.state3_3_town_hall_defence, "تا همینجا کافیه");
        FarsiTutorial.Add(ShowableMessagesTutorial.state3_4_town_hall_defence, "حالا یه ستون دیگه!");
        FarsiTutorial.Add(ShowableMessagesTutorial.state3_4_1_town_hall_defence, "این رو هم تموم کن");
        FarsiTutorial.Add(ShowableMessagesTutorial.state3_5_town_hall_defence, "حالا هر کاری کردی رو ذخیره کن");
        FarsiTutorial.Add(ShowableMessagesTutorial.state3_6_town_hall_defence, "خب دیگه، بریم که خیلی کار داریم!");
        FarsiTutorial.Add(ShowableMessagesTutorial.state4_basic_building, "خیالمون دیگه از بابت شهرداری راحت شد، \n مردم دهکده در امن و امانن!");
        FarsiTutorial.Add(ShowableMessagesTutorial.state4_1_basic_building, "حالا بزارید با بقیه ی ساختمونا آشناتون کنم");
        FarsiTutorial.Add(ShowableMessagesTutorial.state4_2_basic_building, "اینجا معدن طلاست ! منبع اصلی طلای ما");
        FarsiTutorial.Add(ShowableMessagesTutorial.state4_2_1_basic_building, "در آینده میتونید بیشتر از اینا بسازید");
        FarsiTutorial.Add(ShowableMessagesTutorial.state4_3_basic_building, "این هم مخزن طلاست");
        FarsiTutorial.Add(ShowableMessagesTutorial.state4_3_1_basic_building, "هرچی ظرفیت مخزن بیشتر باشه، طلای بیشتری ذخیره میشه");
        FarsiTutorial.Add(ShowableMessagesTutorial.state4_4_basic_building, "اینجا هم انبار اسلحه است");
        FarsiTutorial.Add(ShowableMessagesTutorial.state4_4_1_basic_building, "جایی که اسلحه هامون رو نگه میداریم");
        FarsiTutorial.Add(ShowableMessagesTutorial.state5_build_barracks, "اوه یادم رفت بگم! ما بدون اسلحه سازی \nهیچ قدرت نظامی نداریم");
        FarsiTutorial.Add(ShowableMessagesTutorial.state5_1_build_barracks, "بیاید سریع تر یکی بسازیم");
        FarsiTutorial.Add(ShowableMessagesTutorial.state5_2_build_barracks, "اینجا رو انتخاب کن");
        FarsiTutorial.Add(ShowableMessagesTutorial.state5_3_build_barracks, "اسلحه سازی رو انتخاب کن");
        FarsiTutorial.Add(ShowableMessagesTutorial.state5_4_build_barracks, "اسلحه سازی رو بساز");
        FarsiTutorial.Add(ShowableMessagesTutorial.state5_5_build_barracks, "اسلحه سازی ساخته شد!");
        FarsiTutorial.Add(ShowableMessagesTutorial.state6_make_weapon, "حالا می تونیم سلاح بسازیم");
        FarsiTutorial.Add(ShowableMessagesTutorial.state6_1_make_weapon, "اسلحه سازی رو انتخاب کن");
        FarsiTutorial.Add(ShowableMessagesTutorial.state6_2_make_weapon, "وارد این قسمت شو");
        FarsiTutorial.Add(ShowableMessagesTutorial.state6_3_make_weapon, "این سلاح رو به لیست اضافه کن");
        FarsiTutorial.Add(ShowableMessagesTutorial.state6_4_make_weapon, "شروع کن به ساختنش");
        FarsiTutorial.Add(ShowableMessagesTutorial.state6_5_make_weapon, "بیا سریع تمومش کنیم");
        FarsiTutorial.Add(ShowableMessagesTutorial.state6_7_make_weapon, "دیگه بریم بیرون");
        FarsiTutorial.Add(ShowableMessagesTutorial.state7_fire_bomb_gift, "یه خبر خوب! \nبزرگان دهکده برامون یه هدیه آوردن");
        FarsiTutorial.Add(ShowableMessagesTutorial.state_claim_fire_bomb_gift, "دریافت هدیه");
        FarsiTutorial.Add(ShowableMessagesTutorial.state8_attack_castle, "با این سلاح می تونیم\n دشمن رو بشونیم سر جاش");
        FarsiTutorial.Add(ShowableMessagesTutorial.state8_1_attack_castle, "از اینجا به دشمن \nحمله می کنیم");
        FarsiTutorial.Add(ShowableMessagesTutorial.state8_2_attack_castle, "اینجا میدون جنگه!\n باید فرز و چابک باشیم");
        FarsiTutorial.Add(ShowableMessagesTutorial.state8_3_attack_castle, "بکشید و رها کنید");
        FarsiTutorial.Add(ShowableMessagesTutorial.state8_5_attack_castle, "تبریک میگم سرورم، \n الآن آماده اید کنترل دهکده رو \nبدست بگیرید");
        FarsiTutorial.Add(ShowableMessagesTutorial.state8_6_attack_castle, "در آینده از اینجا\n بهتون سر می زنم\n تا بیشتر کمک کنم");
        FarsiTutorial.Add(ShowableMessagesTutorial.stateEnd_attack_castle, "موفق باشید");

        // The English tutorial entries are added in the same order as the Farsi block above, one
        // for each ShowableMessagesTutorial member. A new tutorial step needs a line in both
        // blocks, or GetTextForTutorial throws a KeyNotFoundException in the language that lacks
        // it.
        EnglishTutorial.Add(ShowableMessagesTutorial.state1_Introduce, "Hi my lord,\n we have been waiting for you.\n Our Castle is in chaos!");
        EnglishTutorial.Add(ShowableMessagesTutorial.state1_2_Introduce, "Enemy doesn't leave us\n alone even for a day!");
        EnglishTutorial.Add(ShowableMessagesTutorial.state2_town_hall_safe, "Before doing anything \n move the Town Hall\n to a safer place");
        EnglishTutorial.Add(ShowableMessagesTutorial.state2_1_town_hall_safe, "Edit castle here");
        EnglishTutorial.Add(ShowableMessagesTutorial.state2_2_town_hall_safe, "Move Town Hall here");
        EnglishTutorial.Add(ShowableMessagesTutorial.state3_town_hall_defence, "Select plunk material here");
        EnglishTutorial.Add(ShowableMessagesTutorial.state3_1_town_hall_defence, "put the wood plunk's base in here");
        EnglishTutorial.Add(ShowableMessagesTutorial.state3_2_town_hall_defence, "Touch here to make the plunk");
        EnglishTutorial.Add(ShowableMessagesTutorial.state3_2_2_town_hall_defence, "Lets make top of the\n building safe too!\n Select this dot");
        EnglishTutorial.Add(ShowableMessagesTutorial.state3_3_town_hall_defence, "To here should be enough");
        EnglishTutorial.Add(ShowableMessagesTutorial.state3_4_town_hall_defence, "Now another plunk!");
        EnglishTutorial.Add(ShowableMessagesTutorial.state3_4_1_town_hall_defence, "Finish it");
        EnglishTutorial.Add(ShowableMessagesTutorial.state3_5_town_hall_defence, "Now save your castle");
        EnglishTutorial.Add(ShowableMessagesTutorial.state3_6_town_hall_defence, "Done! Lets go. There's a lot to do");
        EnglishTutorial.Add(ShowableMessagesTutorial.state4_basic_building, "The Town Hall is safe now. \n You shouldn't be worry about your\n people anymore!");
        EnglishTutorial.Add(ShowableMessagesTutorial.state4_1_basic_building, "Let me introduce other buildings to you");
        EnglishTutorial.Add(ShowableMessagesTutorial.state4_2_basic_building, "This is Gold Mine; Our main source of gold");
        EnglishTutorial.Add(ShowableMessagesTutorial.state4_2_1_basic_building, "You can build more of this in the future");
        EnglishTutorial.Add(ShowableMessagesTutorial.state4_3_basic_building, "This is Gold Storage");
        EnglishTutorial.Add(ShowableMessagesTutorial.state4_3_1_basic_building, "More capacity it has, more gold we can store!");
        EnglishTutorial.Add(ShowableMessagesTutorial.state4_4_basic_building, "This is Inventory");
        EnglishTutorial.Add(ShowableMessagesTutorial.state4_4_1_basic_building, "We keep our weapons here");
        EnglishTutorial.Add(ShowableMessagesTutorial.state5_build_barracks, "I almost forgot!\n Without a Barracks we \nhave NO military power!");
        EnglishTutorial.Add(ShowableMessagesTutorial.state5_1_build_barracks, "Fast, lets make one!");
        EnglishTutorial.Add(ShowableMessagesTutorial.state5_2_build_barracks, "Select this");
        EnglishTutorial.Add(ShowableMessagesTutorial.state5_3_build_barracks, "Select Barracks");
        EnglishTutorial.Add(ShowableMessagesTutorial.state5_4_build_barracks, "Build Barracks");
        EnglishTutorial.Add(ShowableMessagesTutorial.state5_5_build_barracks, "Done! Lets go");
        EnglishTutorial.Add(ShowableMessagesTutorial.state6_make_weapon, "Now we can make weapons");
        EnglishTutorial.Add(ShowableMessagesTutorial.state6_1_make_weapon, "Select Barracks");
        EnglishTutorial.Add(ShowableMessagesTutorial.state6_2_make_weapon, "Select This");
        EnglishTutorial.Add(ShowableMessagesTutorial.state6_3_make_weapon, "Add this weapon to the list");
        EnglishTutorial.Add(ShowableMessagesTutorial.state6_4_make_weapon, "Now build it");
        EnglishTutorial.Add(ShowableMessagesTutorial.state6_5_make_weapon, "Lets finish it fast");
        EnglishTutorial.Add(ShowableMessagesTutorial.state6_7_make_weapon, "We are done!");
        EnglishTutorial.Add(ShowableMessagesTutorial.state7_fire_bomb_gift, "Good news!\n The Lords have sent you a gift");
        EnglishTutorial.Add(ShowableMessagesTutorial.state_claim_fire_bomb_gift, "Claim Gift");
        EnglishTutorial.Add(ShowableMessagesTutorial.state8_attack_castle, "With this weapon,\n we can take down our enemies!");
        EnglishTutorial.Add(ShowableMessagesTutorial.state8_1_attack_castle, "We attack enemy from here");
        EnglishTutorial.Add(ShowableMessagesTutorial.state8_2_attack_castle, "This is battle field.\n We must be agile!");
        EnglishTutorial.Add(ShowableMessagesTutorial.state8_3_attack_castle, "Drag and Release");
        EnglishTutorial.Add(ShowableMessagesTutorial.state8_5_attack_castle, "Congrats My Lord!\n You are ready to take\n controll of the castle");
        EnglishTutorial.Add(ShowableMessagesTutorial.state8_6_attack_castle, "I will come to help you\n from here in the future");
        EnglishTutorial.Add(ShowableMessagesTutorial.stateEnd_attack_castle, "Good Luck! Have Fun");


        // Block title keys are plain strings chosen by the caller of GetBlockTitle, not enum
        // members, so nothing at compile time checks them. These eight keys match the eight keys
        // added to EnglishBlockTitles in setEnglishDic.
        FarsiBlockTitles.Add("health", "سطح سلامتی");
        FarsiBlockTitles.Add("mass", "وزن");
        FarsiBlockTitles.Add("ammo", "مهمات");
        FarsiBlockTitles.Add("range", "محدوده اثر");
        FarsiBlockTitles.Add("time", "زمان اثر");
        FarsiBlockTitles.Add("force", "قدرت پرتاب");
        FarsiBlockTitles.Add("shield", "سپر حفاظتی");
        FarsiBlockTitles.Add("regen", "میزان ترمیم");

        // Farsi general messages. Each key is added once here, and GetText returns this raw text
        // when fix is false, or the PersianParser.FixedPersian result of it when fix is true.
        FarsiDic.Add(ShowableMessages.Worker, "کارگر");
        FarsiDic.Add(ShowableMessages.Defence_shield, "سپر دفاعی");
        FarsiDic.Add(ShowableMessages.Daily_rewards, "جوایز روزانه");
        FarsiDic.Add(ShowableMessages.Check4daily_rewards , "هر روز که به دهکده خود سر بزنید جوایز جدیدی به شما اهدا می شود");
        FarsiDic.Add(ShowableMessages.Buy_defense_shield, "خرید سپر دفاعی");
        FarsiDic.Add(ShowableMessages.Shield12, "سپر 12 ساعته");
        FarsiDic.Add(ShowableMessages.Shield8, "سپر 8 ساعته");
        FarsiDic.Add(ShowableMessages.Shield2, "سپر ۲ ساعته");
        FarsiDic.Add(ShowableMessages.Cooldown36, "باز سازی 36 ساعت");
        FarsiDic.Add(ShowableMessages.Cooldown24, "باز سازی 24 ساعت ");
        FarsiDic.Add(ShowableMessages.Cooldown2, "باز سازی ۲ ساعت");
        FarsiDic.Add(ShowableMessages.Cooldown, "زمان باز سازی");
        FarsiDic.Add(ShowableMessages.Cooldown_shield_expire, "زمان باز سازی پس از اتمام زمان سپر آغاز می شود.");

        FarsiDic.Add(ShowableMessages.Hire_worker, "کارگر جدید استخدام کنیم؟");
        FarsiDic.Add(ShowableMessages.No, "نه");
        FarsiDic.Add(ShowableMessages.Cant_hire, "نمیتوان کارگر استخدام کرد.");
        FarsiDic.Add(ShowableMessages.Invaders, "مهاجمان");
        FarsiDic.Add(ShowableMessages.Best, "برترین ها");
        FarsiDic.Add(ShowableMessages.Player, "بازیکنان");
        FarsiDic.Add(ShowableMessages.Defenders, "مدافعان");
        FarsiDic.Add(ShowableMessages.Raiders, "غارتگران");
        FarsiDic.Add(ShowableMessages.Full_gold_capacity, "ظرفیت کل طلا");
        FarsiDic.Add(ShowableMessages.Full_oil_capacity, "ظرفیت کل نفت");
        FarsiDic.Add(ShowableMessages.Shop, "فروشگاه");
        FarsiDic.Add(ShowableMessages.Contact_support, "در صورت بروز مشکل با پشتیبانی تماس بگیرید.");
        FarsiDic.Add(ShowableMessages.Daily_missions, "ماموریت های روزانه");
        FarsiDic.Add(ShowableMessages.Achievements, "دستاورد ها");
        FarsiDic.Add(ShowableMessages.Best_castles, "برترین دژها");
        FarsiDic.Add(ShowableMessages.Next_league, "لیگ بعدی");
        FarsiDic.Add(ShowableMessages.Iron, "آهن");
        FarsiDic.Add(ShowableMessages.Bronze, "برنز");
        FarsiDic.Add(ShowableMessages.Silver, "نقره");
        FarsiDic.Add(ShowableMessages.Gold, "طلا");
        FarsiDic.Add(ShowableMessages.Platinum, "پلاتینیوم");
        FarsiDic.Add(ShowableMessages.Dimond, "الماس");
        FarsiDic.Add(ShowableMessages.Legendary, "افسانه ای");
        FarsiDic.Add(ShowableMessages.Claim_rewards, "دریافت جایزه");
        FarsiDic.Add(ShowableMessages.Rank, "رتبه");
        FarsiDic.Add(ShowableMessages.Leagues_rewards, "با پایان هر لیگ جوایز به نفرات برتر اهدا می شود");
        FarsiDic.Add(ShowableMessages.Lose_defense_shield, "با اولین حمله \nسپر دفاعی شما غیر فعال می شود");
        FarsiDic.Add(ShowableMessages.I_know, "می دونم");
        FarsiDic.Add(ShowableMessages.message, "پیام ها");
        FarsiDic.Add(ShowableMessages.defence, "دفاع ها");
        FarsiDic.Add(ShowableMessages.news, "اخبار");
        FarsiDic.Add(ShowableMessages.attacks, "حمله ها");
        FarsiDic.Add(ShowableMessages.more, "بیشتر");
        FarsiDic.Add(ShowableMessages.Settings, "تنظیمات");
        FarsiDic.Add(ShowableMessages.social, "شبکه های مجازی");
        FarsiDic.Add(ShowableMessages.credits, "سازندگان");
        FarsiDic.Add(ShowableMessages.sounds, "صدا");
        FarsiDic.Add(ShowableMessages.Inventory, "دارایی");
        FarsiDic.Add(ShowableMessages.time, "زمان");
        FarsiDic.Add(ShowableMessages.gold, "طلا");
        FarsiDic.Add(ShowableMessages.speed, "سرعت ");
        FarsiDic.Add(ShowableMessages.Oil, "نفت");
        FarsiDic.Add(ShowableMessages.OilGold_tickets , "برای پر کردن منابع می توانید از کوپن های طلا و نفت استفاده کنید");
        FarsiDic.Add(ShowableMessages.Goldmine, "معدن طلا");
        FarsiDic.Add(ShowableMessages.Get, "برداشت");
        FarsiDic.Add(ShowableMessages.Boost, "تقویت");
        FarsiDic.Add(ShowableMessages.Information, "اطلاعات");
        FarsiDic.Add(ShowableMessages.Town_hall, "شهرداری");
        FarsiDic.Add(ShowableMessages.Barrack, "اسلحه خانه");
        FarsiDic.Add(ShowableMessages.build, "ساخت");
        FarsiDic.Add(ShowableMessages.Armory, "کارگاه");
        FarsiDic.Add(ShowableMessages.Ammo, "مهمات");
        FarsiDic.Add(ShowableMessages.Fire_Barrack, "اسلحه خانه آتشین");
        FarsiDic.Add(ShowableMessages.Upgrade, "ارتقا");
        FarsiDic.Add(ShowableMessages.Oil_drill, "چاه نفت");
        FarsiDic.Add(ShowableMessages.Gold_storage, "مخزن طلا");
        FarsiDic.Add(ShowableMessages.Oil_storage, "مخزن نفت");
        FarsiDic.Add(ShowableMessages.Laboratory, "آزمایشگاه");
        FarsiDic.Add(ShowableMessages.Weekly_rewards, "جوایز هفتگی");
        FarsiDic.Add(ShowableMessages.OK, "تایید");
        FarsiDic.Add(ShowableMessages.finish_now , "همین الان تمومش میکنم");
        FarsiDic.Add(ShowableMessages.come_back , "زود برگرد");
        FarsiDic.Add(ShowableMessages.I_wont_go , "نمی رم فعلا");
        FarsiDic.Add(ShowableMessages.level, "سطح");
        FarsiDic.Add(ShowableMessages.Gold_loot_amount, "میزان غارت طلا");
        FarsiDic.Add(ShowableMessages.Trophy, "جام");
        FarsiDic.Add(ShowableMessages.Invite_code, "کد معرفی");
        FarsiDic.Add(ShowableMessages.Invite_rewards, "اگر یکی از دوستانتان با کد معرفی شما وارد بازی شده \nو به سطح ۷ برسد جوایز ویژه ای به شما اهدا خواد شد");
        FarsiDic.Add(ShowableMessages.Email, "وارد کردن ایمیل");
        FarsiDic.Add(ShowableMessages.Successful_defenses, "تعداد دفاع های موفق");
        FarsiDic.Add(ShowableMessages.Successful_attacks, "تعداد حمله های موفق");
        FarsiDic.Add(ShowableMessages.Attacks, "تعداد کل حمله ها");
        FarsiDic.Add(ShowableMessages.Start_building, "شروع ساخت");
        FarsiDic.Add(ShowableMessages.Cancel_building, "لغو ساخت");
        FarsiDic.Add(ShowableMessages.Barracks, "اسلحه سازی");
        FarsiDic.Add(ShowableMessages.Total_capacity, "ظرفیت کل");
        FarsiDic.Add(ShowableMessages.Resistance, "مقاومت");
        FarsiDic.Add(ShowableMessages.Capacity, "ظرفیت");
        FarsiDic.Add(ShowableMessages.Production_rates, "نرخ تولید");
        FarsiDic.Add(ShowableMessages.Town_hall_level, "سطح شهرداری");
        FarsiDic.Add(ShowableMessages.Gold_mines, "تعداد معادن طلا");
        FarsiDic.Add(ShowableMessages.Gold_storages, "تعداد مخازن طلا");
        FarsiDic.Add(ShowableMessages.Oil_drills, "تعدا چاه های نفت");
        FarsiDic.Add(ShowableMessages.Oil_storages, "تعداد مخازن نفت");
        FarsiDic.Add(ShowableMessages.Required_level4Update, "سطح مورد نیاز برای ارتقا");
        FarsiDic.Add(ShowableMessages.Weapons, "اسلحه ها");
        FarsiDic.Add(ShowableMessages.Granite, "ﺖﯿﻧﺍﺮﮔ");
        FarsiDic.Add(ShowableMessages.Big_Bow, "کمان بزرگ");
        FarsiDic.Add(ShowableMessages.Stones3, "۳ سنگ");
        FarsiDic.Add(ShowableMessages.Bomb, "ﺐﻤﺑ");
        FarsiDic.Add(ShowableMessages.Granade, "ﮏﺠﻧﺭﺎﻧ");
        FarsiDic.Add(ShowableMessages.Dynamite_stone, "دینامیت سنگ");
        FarsiDic.Add(ShowableMessages.Rocket, "ﮏﺷﻮﻣ");
        FarsiDic.Add(ShowableMessages.Sticky_bomb, "بمب ﻥﺎﺒﺴﭼ");
        FarsiDic.Add(ShowableMessages.Spear, "ﻩﺰﯿﻧ");
        FarsiDic.Add(ShowableMessages.Sound_bomb, " بمب صوتی");
        FarsiDic.Add(ShowableMessages.Airstrike, "حمله ﯽﯾﺍﻮﻫ");
        FarsiDic.Add(ShowableMessages.Fire_bow, "کمان آتش");
        FarsiDic.Add(ShowableMessages.Firebomb, "بمب آتش");
        FarsiDic.Add(ShowableMessages.Oil_jar, "رعد بمب");
        FarsiDic.Add(ShowableMessages.Oil_pump, "هرم آتش");
        FarsiDic.Add(ShowableMessages.Igniter, "لیزر");
        FarsiDic.Add(ShowableMessages.Fire_rain, "آتش ریز");
        FarsiDic.Add(ShowableMessages.lightning, "رعد");
        FarsiDic.Add(ShowableMessages.Burner, "آتش زن");
        FarsiDic.Add(ShowableMessages.Flamethrower, "آتش افکن");
        FarsiDic.Add(ShowableMessages.ThunderBomb, "رعد افکن");
        FarsiDic.Add(ShowableMessages.Fire_Power, "قدرت آتش");
        FarsiDic.Add(ShowableMessages.Fire_duration, "زمان آتش");
        FarsiDic.Add(ShowableMessages.Bullet_count, "تعداد تیر");
        FarsiDic.Add(ShowableMessages.Build_cost, "هزینه ساخت");
        FarsiDic.Add(ShowableMessages.Barracks_level, "سطح اسلحه سازی");
        FarsiDic.Add(ShowableMessages.construction_time, "زمان ساخت");
        FarsiDic.Add(ShowableMessages.required_Space, "فضای مورد نیاز");
        FarsiDic.Add(ShowableMessages.weight, "وزن");
        FarsiDic.Add(ShowableMessages.Impact_power, "قدرت ضربه");
        FarsiDic.Add(ShowableMessages.Radius, "شعاع");
        FarsiDic.Add(ShowableMessages.Blast_power, "قدرت انفجار");
        FarsiDic.Add(ShowableMessages.cancel, "لغو");
        FarsiDic.Add(ShowableMessages.next, "بعدی");
        FarsiDic.Add(ShowableMessages.Attack, "حمله");
        FarsiDic.Add(ShowableMessages.Attack_rewards, "جوایز حمله");
        FarsiDic.Add(ShowableMessages.Delete_castle, "حذف قلعه");
        FarsiDic.Add(ShowableMessages.Change_material, "تغییر جنس");
        FarsiDic.Add(ShowableMessages.test_castle, "آزمایش قلعه");
        FarsiDic.Add(ShowableMessages.save_castle, "ذخیره قلعه");
        FarsiDic.Add(ShowableMessages.back, "بازگشت");
        FarsiDic.Add(ShowableMessages.gem_consume_question, "از خرید خود مطمئنی؟");
        FarsiDic.Add(ShowableMessages.avatars, "آواتار ها");
        FarsiDic.Add(ShowableMessages.telegram, "کانال بازی");
        FarsiDic.Add(ShowableMessages.instagram, "اینستاگرام");
        FarsiDic.Add(ShowableMessages.changeName, "تغییر نام");
        FarsiDic.Add(ShowableMessages.lang, "فارسی");
        FarsiDic.Add(ShowableMessages.contact, "ارتباط با ما");
        FarsiDic.Add(ShowableMessages.lang_change, "زبان تغییر میکند");
        FarsiDic.Add(ShowableMessages.Messages, "پیام ها");
        FarsiDic.Add(ShowableMessages.chest_avatar, "آواتار و صندوق");
        FarsiDic.Add(ShowableMessages.special_chest, "صندوق ویژه");
        FarsiDic.Add(ShowableMessages.discount, "درصد تخفیف");
        FarsiDic.Add(ShowableMessages.claim, "دریافت\u200D");
        FarsiDic.Add(ShowableMessages.forge, "ساخت\u200D");
        FarsiDic.Add(ShowableMessages.collect, "برداشت\u200D");
        FarsiDic.Add(ShowableMessages.repair, "بازسازی\u200D");
        FarsiDic.Add(ShowableMessages.surrender, "عقب نشینی\u200D");
        FarsiDic.Add(ShowableMessages.exit, "خروج");
        FarsiDic.Add(ShowableMessages.defences_items, "بلوک ها");
        FarsiDic.Add(ShowableMessages.save_castle_data, "قلعه شما ذخیره شد");
        FarsiDic.Add(ShowableMessages.castle_save_quest, "قلعه را ذخیره میکنیم");
        FarsiDic.Add(ShowableMessages.Delete_wood, "حذف قطعه");
        // The "\n" separators split this text into five lines. The matching English text has the
        // same number of lines, so both languages show the same layout.
        FarsiDic.Add(ShowableMessages.vip_description, "اتمام رایگان ساختمان\nافزایش تولید طلا\nافزایش تولید نفت\nافزایش xp\nکاهش هزینه های آزمایشگاه");
        FarsiDic.Add(ShowableMessages.weapon_description, "هزینه ساخت\nسطح اسلحه سازی\nزمان ساخت\nفضای مورد نیاز");
        FarsiDic.Add(ShowableMessages.free, "رایگان");
        FarsiDic.Add(ShowableMessages.finish, "اتمام");
        FarsiDic.Add(ShowableMessages.shard_chest, "جعبه شمش");
        FarsiDic.Add(ShowableMessages.ticket_used, "کوپن شما استفاده شد");
        FarsiDic.Add(ShowableMessages.tickets, "کوپن ها");
        FarsiDic.Add(ShowableMessages.your_name, "نام شما؟");
        FarsiDic.Add(ShowableMessages.use, "مصرف");
        FarsiDic.Add(ShowableMessages.return_fast, "زود برگرد");
        FarsiDic.Add(ShowableMessages.not_now, "نمیرم فعلا");
        FarsiDic.Add(ShowableMessages.illback, "باشه");
        FarsiDic.Add(ShowableMessages.workers_busy, "تمام کارگر ها مشغول کارند");
        FarsiDic.Add(ShowableMessages.already_in_shield, "دهکده شما در سپر دفاعی قرار دارد");
        FarsiDic.Add(ShowableMessages.shield_activated, "سپر دفاعی فعال شد!");
        FarsiDic.Add(ShowableMessages.preSlotRequired, "ابتدا باید جایگاه قبلی را خریداری کنید");
        FarsiDic.Add(ShowableMessages.slotAdding, "یه جایگاه اضافه میکنیم");
        FarsiDic.Add(ShowableMessages.no_more_worker, "بیشتر از این نمیشه کارگر خرید");
        FarsiDic.Add(ShowableMessages.max_weight, "وزن مصالح بیش از حد مجاز است");
        FarsiDic.Add(ShowableMessages.overlap, "مصالح نباید تداخل داشته باشند");
        FarsiDic.Add(ShowableMessages.health, "مقاومت");
        FarsiDic.Add(ShowableMessages.capacity, "ظرفیت");
        FarsiDic.Add(ShowableMessages.townhallrequired, "سطح شهرداری");
        FarsiDic.Add(ShowableMessages.pulling_power, "قدرت کشش");
        FarsiDic.Add(ShowableMessages.tresh_hold, "آستانه تحمل");
        FarsiDic.Add(ShowableMessages.explosion_count, "تعداد انفجار");
        FarsiDic.Add(ShowableMessages.no_gold_use_gem, "طلا که نداری \n الماس میزنیم");
        FarsiDic.Add(ShowableMessages.no_oil_use_gem, "نفت که نداری \n الماس میزنیم");
        FarsiDic.Add(ShowableMessages.no_resources_use_gem, "منابع که نداری \n الماس میزنیم");
        FarsiDic.Add(ShowableMessages.no_tickets_to_use, "کوپنی جهت استفاده و تسریع وجود ندارد");
        FarsiDic.Add(ShowableMessages.total_attacks, "تعداد کل حمله ها");
        FarsiDic.Add(ShowableMessages.in_castle, "استفاده شده");
        FarsiDic.Add(ShowableMessages.ready_to_build, "آماده استفاده");
        FarsiDic.Add(ShowableMessages.removed, "حذف");
        FarsiDic.Add(ShowableMessages.noblocks, "هیچ بلوک دفاعی ندارید");
        FarsiDic.Add(ShowableMessages.succesfull, "با موفقیت ثبت شد");
        FarsiDic.Add(ShowableMessages.invalid_position, "اینجا نمیشه ساخت");
        FarsiDic.Add(ShowableMessages.league_wood, "لیگ خشت");
        FarsiDic.Add(ShowableMessages.league_bronze, "لیگ آجر");
        FarsiDic.Add(ShowableMessages.league_silver, "لیگ آهن");
        FarsiDic.Add(ShowableMessages.league_gold, "لیگ طلا");
        FarsiDic.Add(ShowableMessages.league_diamond, "لیگ قهرمان");
        FarsiDic.Add(ShowableMessages.league_master, "لیگ افسانه");
        FarsiDic.Add(ShowableMessages.no_league, "بدون لیگ");
        FarsiDic.Add(ShowableMessages.upgrade_league, "لیگ شما افزایش یافت");
        FarsiDic.Add(ShowableMessages.until_next, "تا ماموریت بعدی");

        FarsiDic.Add(ShowableMessages.inviter_question, "آیا کسی بازی رو به شما معرفی کرده؟");
        FarsiDic.Add(ShowableMessages.inviter_description, "با وارد کردن کد معرف 200 الماس هدیه بگیرید");
        FarsiDic.Add(ShowableMessages.sweet_start, "یک شروع خوب");
        FarsiDic.Add(ShowableMessages.you_here, "هنوز اینجایی ؟");
        FarsiDic.Add(ShowableMessages.i_am_here, "هستم");
        FarsiDic.Add(ShowableMessages.reset_cooldown, "دریافت مجدد");
        FarsiDic.Add(ShowableMessages.rate_us,"اگر از بازی خوشتون اومده، برای حمایت از ما حتماً نظرتون رو ثبت کنید \nتا بعداً بتونیم بازی های بهتری براتون بسازیم!");
        FarsiDic.Add(ShowableMessages.soon,"بعدا نظر میدم");
        FarsiDic.Add(ShowableMessages.dontWant,"نمیخوام");
        FarsiDic.Add(ShowableMessages.updateTownHall,"نیاز به ارتقاع شهرداری");
        FarsiDic.Add(ShowableMessages.availableBlocks, "بلوک های آماده");
        FarsiDic.Add(ShowableMessages.usedBlocks, "بلوک های استفاده شده");
    }

    /// <summary>
    /// Fills only English data: the eight block titles and the general messages. The English
    /// tutorial lines are added in setFarsiDic, not here.
    /// </summary>
    void setEnglishDic()
    {
        // English block titles are returned unchanged by GetBlockTitle. Example: with English
        // selected, GetBlockTitle("regen") returns "Regeneration", while GetBlockTitle("Regen")
        // throws a KeyNotFoundException because the key comparison is case-sensitive.
        EnglishBlockTitles.Add("health", "Health");
        EnglishBlockTitles.Add("mass", "Mass");
        EnglishBlockTitles.Add("ammo", "Ammo");
        EnglishBlockTitles.Add("range", "Range");
        EnglishBlockTitles.Add("time", "Time");
        EnglishBlockTitles.Add("force", "Force");
        EnglishBlockTitles.Add("shield", "Shield");
        EnglishBlockTitles.Add("regen", "Regeneration");



        // English general messages, returned unchanged by GetText in English. Keys are added in
        // roughly the same order as in FarsiDic, but Dictionary lookups do not depend on insertion
        // order.
        EnglishDic.Add(ShowableMessages.Worker, "Worker");
        EnglishDic.Add(ShowableMessages.Defence_shield, "Defense Shield");
        EnglishDic.Add(ShowableMessages.Daily_rewards, "Daily Rewards");
        EnglishDic.Add(ShowableMessages.Check4daily_rewards, "Check out your castle every day, new awards are waiting for you");
        EnglishDic.Add(ShowableMessages.Buy_defense_shield, "Buy Shield");
        EnglishDic.Add(ShowableMessages.Shield12, "12 hours shield");
        EnglishDic.Add(ShowableMessages.Shield8, "8 hours shield");
        EnglishDic.Add(ShowableMessages.Shield2, "2 hours shield");
        EnglishDic.Add(ShowableMessages.Cooldown36, "36 hours cooldown");
        EnglishDic.Add(ShowableMessages.Cooldown24, "24 hours cooldown");
        EnglishDic.Add(ShowableMessages.Cooldown2, "2 hours cooldown");
        EnglishDic.Add(ShowableMessages.Cooldown, "Cooldown");
        EnglishDic.Add(ShowableMessages.Cooldown_shield_expire, "Cooldown starts after shield time expires");

        EnglishDic.Add(ShowableMessages.Hire_worker, "Hire new worker?");
        EnglishDic.Add(ShowableMessages.No, "No");
        EnglishDic.Add(ShowableMessages.Cant_hire, "Can't hire worker");
        EnglishDic.Add(ShowableMessages.Invaders, "Invaders");
        EnglishDic.Add(ShowableMessages.Best, "Best");
        EnglishDic.Add(ShowableMessages.Player, "Player");
        EnglishDic.Add(ShowableMessages.Defenders, "Defenders");
        EnglishDic.Add(ShowableMessages.Raiders, "Raiders");
        EnglishDic.Add(ShowableMessages.Full_gold_capacity, "Total gold capacity");
        EnglishDic.Add(ShowableMessages.Full_oil_capacity, "Total oil capacity");
        EnglishDic.Add(ShowableMessages.Shop, "Shop");
        EnglishDic.Add(ShowableMessages.Contact_support, "In case of any problems contact support");
        EnglishDic.Add(ShowableMessages.Daily_missions, "Daily missions");
        EnglishDic.Add(ShowableMessages.Achievements, "Achievements");
        EnglishDic.Add(ShowableMessages.Best_castles, "Best Castles");
        EnglishDic.Add(ShowableMessages.Next_league, "Next League");
        EnglishDic.Add(ShowableMessages.Iron, "Iron");
        EnglishDic.Add(ShowableMessages.Bronze, "Bronze");
        EnglishDic.Add(ShowableMessages.Silver, "Silver");
        EnglishDic.Add(ShowableMessages.Gold, "Gold");
        EnglishDic.Add(ShowableMessages.Platinum, "Platinum");
        // The key name and the text differ here: GetText(ShowableMessages.Dimond) returns "Gems"
        // in English.
        EnglishDic.Add(ShowableMessages.Dimond, "Gems");
        EnglishDic.Add(ShowableMessages.Legendary, "Legendary");
        EnglishDic.Add(ShowableMessages.Claim_rewards, "Claim Rewards");
        EnglishDic.Add(ShowableMessages.Rank, "Rank");
        EnglishDic.Add(ShowableMessages.Leagues_rewards, "At each league's end, you'll gain top player rewards");
        EnglishDic.Add(ShowableMessages.Lose_defense_shield, "You will lose your\n defense shield with your first attack");
        EnglishDic.Add(ShowableMessages.I_know, "I know");
        EnglishDic.Add(ShowableMessages.message, "messages");
        EnglishDic.Add(ShowableMessages.defence, "Defense");
        EnglishDic.Add(ShowableMessages.news, "news");
        EnglishDic.Add(ShowableMessages.attacks, "attacks");
        EnglishDic.Add(ShowableMessages.more, "more");
        EnglishDic.Add(ShowableMessages.Settings, "Settings");
        EnglishDic.Add(ShowableMessages.social, "Social");
        EnglishDic.Add(ShowableMessages.credits, "Credits");
        EnglishDic.Add(ShowableMessages.sounds, "Sounds");
        EnglishDic.Add(ShowableMessages.Inventory, "Inventory");
        EnglishDic.Add(ShowableMessages.time, "Time");
        EnglishDic.Add(ShowableMessages.gold, "gold");
        EnglishDic.Add(ShowableMessages.speed, "Speed");
        EnglishDic.Add(ShowableMessages.Oil, "Oil");
        EnglishDic.Add(ShowableMessages.OilGold_tickets, "You can use oil and gold tickets to fill your storages");
        EnglishDic.Add(ShowableMessages.Goldmine, "Goldmine");
        EnglishDic.Add(ShowableMessages.Get, "Get");
        EnglishDic.Add(ShowableMessages.Boost, "Boost");
        EnglishDic.Add(ShowableMessages.Information, "Info");
        EnglishDic.Add(ShowableMessages.Town_hall, "Town hall");
        EnglishDic.Add(ShowableMessages.Barrack, "Barracks");
        EnglishDic.Add(ShowableMessages.build, "Build");
        EnglishDic.Add(ShowableMessages.Armory, "Armory");
        EnglishDic.Add(ShowableMessages.Ammo, "Ammo");
        EnglishDic.Add(ShowableMessages.Fire_Barrack, "Fire Barracks");
        EnglishDic.Add(ShowableMessages.Upgrade, "Upgrade");
        EnglishDic.Add(ShowableMessages.Oil_drill, "Oil drill");
        EnglishDic.Add(ShowableMessages.Gold_storage, "Gold storage");
        EnglishDic.Add(ShowableMessages.Oil_storage, "Oil Storage");
        EnglishDic.Add(ShowableMessages.Laboratory, "Laboratory");
        EnglishDic.Add(ShowableMessages.Weekly_rewards, "Weekly Rewards");
        EnglishDic.Add(ShowableMessages.OK, "OK");
        EnglishDic.Add(ShowableMessages.finish_now , "We'll finish it now");
        EnglishDic.Add(ShowableMessages.come_back , "come back soon");
        EnglishDic.Add(ShowableMessages.I_wont_go , "I won't go for now");
        EnglishDic.Add(ShowableMessages.level, "level");
        EnglishDic.Add(ShowableMessages.Gold_loot_amount, "Gold loot amount");
        EnglishDic.Add(ShowableMessages.Trophy, "Trophy");
        EnglishDic.Add(ShowableMessages.Invite_code, "Invite code");
        EnglishDic.Add(ShowableMessages.Invite_rewards, "If anyone refer you to this game, enter their code here,\n you will recieve Lots of Gems.");
        EnglishDic.Add(ShowableMessages.Email, "Enter your E-mail");
        EnglishDic.Add(ShowableMessages.Successful_defenses, "Successful defenses");
        EnglishDic.Add(ShowableMessages.Successful_attacks, "Successful attacks");
        EnglishDic.Add(ShowableMessages.Attacks, "Attacks");
        EnglishDic.Add(ShowableMessages.Start_building, "Start building");
        EnglishDic.Add(ShowableMessages.Cancel_building, "Cancel");
        EnglishDic.Add(ShowableMessages.Barracks, "Barracks");
        EnglishDic.Add(ShowableMessages.Total_capacity, "Total capacity");
        EnglishDic.Add(ShowableMessages.Resistance, "Resistance");
        EnglishDic.Add(ShowableMessages.Capacity, "Capacity");
        EnglishDic.Add(ShowableMessages.Production_rates, "Production rates");
        EnglishDic.Add(ShowableMessages.Town_hall_level, "Town hall level");
        EnglishDic.Add(ShowableMessages.Gold_mines, "Gold mines");
        EnglishDic.Add(ShowableMessages.Gold_storages, "Gold storages");
        EnglishDic.Add(ShowableMessages.Oil_drills, "Oil drills");
        EnglishDic.Add(ShowableMessages.Oil_storages, "Oil Storages");
        EnglishDic.Add(ShowableMessages.Required_level4Update, "Required level for Update");
        EnglishDic.Add(ShowableMessages.Weapons, "Weapons");
        EnglishDic.Add(ShowableMessages.Granite, "Granite");
        EnglishDic.Add(ShowableMessages.Big_Bow, "Giant Arrow");
        EnglishDic.Add(ShowableMessages.Stones3, "Stone Spike");
        EnglishDic.Add(ShowableMessages.Bomb, "Bomb");
        EnglishDic.Add(ShowableMessages.Granade, "Grenade");
        EnglishDic.Add(ShowableMessages.Dynamite_stone, "Dynamite Granite");
        EnglishDic.Add(ShowableMessages.Rocket, "Missile");
        EnglishDic.Add(ShowableMessages.Sticky_bomb, "Sticky bomb");
        EnglishDic.Add(ShowableMessages.Spear, "Spear");
        EnglishDic.Add(ShowableMessages.Sound_bomb, " Sound bomb");
        EnglishDic.Add(ShowableMessages.Airstrike, "Air Strike");
        EnglishDic.Add(ShowableMessages.Fire_bow, "Fire Arrow");
        EnglishDic.Add(ShowableMessages.Firebomb, "Fire Bomb");
        EnglishDic.Add(ShowableMessages.Oil_jar, "Zapper");
        EnglishDic.Add(ShowableMessages.Oil_pump, "Pyramid of Fire");
        EnglishDic.Add(ShowableMessages.Igniter, "Laser");
        EnglishDic.Add(ShowableMessages.Fire_rain, "Fire Pot");
        EnglishDic.Add(ShowableMessages.lightning, "Thunder");
        EnglishDic.Add(ShowableMessages.Burner, "Flame Thrower");
        EnglishDic.Add(ShowableMessages.Flamethrower, "Fire Mega Bomb");
        EnglishDic.Add(ShowableMessages.ThunderBomb, "Thunder Mega Bomb");
        EnglishDic.Add(ShowableMessages.Fire_Power, "Fire Power");
        EnglishDic.Add(ShowableMessages.Fire_duration, "Fire duration");
        EnglishDic.Add(ShowableMessages.Bullet_count, "Ammo");
        EnglishDic.Add(ShowableMessages.Build_cost, "Build cost");
        EnglishDic.Add(ShowableMessages.Barracks_level, "Barracks level");
        EnglishDic.Add(ShowableMessages.construction_time, "Construction time");
        EnglishDic.Add(ShowableMessages.required_Space, "Required Space");
        EnglishDic.Add(ShowableMessages.weight, "Weight");
        EnglishDic.Add(ShowableMessages.Impact_power, "Impact power");
        EnglishDic.Add(ShowableMessages.Radius, "Radius");
        EnglishDic.Add(ShowableMessages.Blast_power, "Explosion Power");
        EnglishDic.Add(ShowableMessages.cancel, "Cancel");
        EnglishDic.Add(ShowableMessages.next, "Next");
        EnglishDic.Add(ShowableMessages.Attack, "Attack");
        EnglishDic.Add(ShowableMessages.Attack_rewards, "Rewards");
        EnglishDic.Add(ShowableMessages.Delete_castle, "Delete");
        EnglishDic.Add(ShowableMessages.Change_material, "Change material");
        EnglishDic.Add(ShowableMessages.test_castle, "Test");
        EnglishDic.Add(ShowableMessages.save_castle, "Save Castle");
        EnglishDic.Add(ShowableMessages.back, "Back");
        EnglishDic.Add(ShowableMessages.gem_consume_question, "Are you sure?");
        EnglishDic.Add(ShowableMessages.avatars, "Avatars");
        EnglishDic.Add(ShowableMessages.telegram, "Telegram");
        EnglishDic.Add(ShowableMessages.instagram, "Instagram");
        EnglishDic.Add(ShowableMessages.changeName, "Change Name");
        EnglishDic.Add(ShowableMessages.lang, "English");
        EnglishDic.Add(ShowableMessages.contact, "Contact us");
        EnglishDic.Add(ShowableMessages.lang_change, "Change the Language?");
        EnglishDic.Add(ShowableMessages.Messages, "Messages");
        EnglishDic.Add(ShowableMessages.chest_avatar, "Chest and Avatar");
        EnglishDic.Add(ShowableMessages.special_chest, "Special Chest");
        EnglishDic.Add(ShowableMessages.discount, "OFF");
        EnglishDic.Add(ShowableMessages.claim, "Claim");
        EnglishDic.Add(ShowableMessages.forge, "Forge");
        EnglishDic.Add(ShowableMessages.collect, "Collect");
        EnglishDic.Add(ShowableMessages.repair, "Repair");
        EnglishDic.Add(ShowableMessages.surrender, "Surrender");
        EnglishDic.Add(ShowableMessages.exit, "Exit");
        EnglishDic.Add(ShowableMessages.defences_items, "Blocks");
        EnglishDic.Add(ShowableMessages.save_castle_data, "Castle has been saved");
        EnglishDic.Add(ShowableMessages.castle_save_quest, "Do you want to Save the Castle?");
        EnglishDic.Add(ShowableMessages.Delete_wood, "Remove");
        EnglishDic.Add(ShowableMessages.vip_description, "Instant Building Upgrade\nBonus Gold Production\nBonus Oil Production\nBonus XP\nResearch Cost Reduction");
        EnglishDic.Add(ShowableMessages.weapon_description, "Build Cost\nBarracks Level\nBuild Time\nRequired Capacity");
        EnglishDic.Add(ShowableMessages.free, "Free");
        EnglishDic.Add(ShowableMessages.finish, "Finish");
        EnglishDic.Add(ShowableMessages.shard_chest, "Shard Chest");
        EnglishDic.Add(ShowableMessages.ticket_used, "Ticket has been Used");
        EnglishDic.Add(ShowableMessages.tickets, "Tickets");
        EnglishDic.Add(ShowableMessages.your_name, "Your Name ...");
        EnglishDic.Add(ShowableMessages.use, "Use");
        EnglishDic.Add(ShowableMessages.return_fast, "Come Back Soon!");
        EnglishDic.Add(ShowableMessages.not_now, "I'll Stay");
        EnglishDic.Add(ShowableMessages.illback, "I'll Be Back");
        EnglishDic.Add(ShowableMessages.workers_busy, "All Workers Are Busy!");
        EnglishDic.Add(ShowableMessages.already_in_shield, "Your Castle Already has a Shield!");
        EnglishDic.Add(ShowableMessages.shield_activated, "Defense Shield Activated");
        EnglishDic.Add(ShowableMessages.preSlotRequired, "Unlock the Previous Slot First");
        EnglishDic.Add(ShowableMessages.slotAdding, "Add New Slot?");
        EnglishDic.Add(ShowableMessages.no_more_worker, "No more Workers Available");
        EnglishDic.Add(ShowableMessages.max_weight, "Max Castle Weight Reached");
        EnglishDic.Add(ShowableMessages.overlap, "OverLaped Plunks Are Not Allowed");
        EnglishDic.Add(ShowableMessages.health, "Health");
        EnglishDic.Add(ShowableMessages.capacity, "Capacity");
        EnglishDic.Add(ShowableMessages.townhallrequired, "TownHall lvl Required");
        EnglishDic.Add(ShowableMessages.pulling_power, "Pulling Power");
        EnglishDic.Add(ShowableMessages.tresh_hold, "Threshold");
        EnglishDic.Add(ShowableMessages.explosion_count, "Explosion Counts");
        EnglishDic.Add(ShowableMessages.no_gold_use_gem, "Using Gems \n Instead of Gold");
        EnglishDic.Add(ShowableMessages.no_oil_use_gem, "Using Gems \n Instead of Oil");
        EnglishDic.Add(ShowableMessages.no_resources_use_gem, "Using Gems \n Instead of Resources");
        EnglishDic.Add(ShowableMessages.no_tickets_to_use, "No Tickets to Use");
        EnglishDic.Add(ShowableMessages.total_attacks, "Total Attacks");
        EnglishDic.Add(ShowableMessages.in_castle, "Used in Castle");
        EnglishDic.Add(ShowableMessages.ready_to_build, "Available Blocks");
        EnglishDic.Add(ShowableMessages.removed, "Remove");
        EnglishDic.Add(ShowableMessages.noblocks, "There are no Blocks");
        EnglishDic.Add(ShowableMessages.succesfull, "Succefully registerd");
        EnglishDic.Add(ShowableMessages.invalid_position, "Cant Build Here!");
        // The league entries are added in a different order than in setFarsiDic. This has no
        // effect on lookups, because each key is still added exactly once.
        EnglishDic.Add(ShowableMessages.no_league, "No League");
        EnglishDic.Add(ShowableMessages.league_silver, "Silver League");
        EnglishDic.Add(ShowableMessages.league_bronze, "Bronze League");
        EnglishDic.Add(ShowableMessages.league_gold, "Gold League");
        EnglishDic.Add(ShowableMessages.league_wood, "Wood League");
        EnglishDic.Add(ShowableMessages.league_diamond, "Diamond League");
        EnglishDic.Add(ShowableMessages.league_master, "Master League");
        EnglishDic.Add(ShowableMessages.upgrade_league, "Your League Has been Upgraded!");
        EnglishDic.Add(ShowableMessages.until_next, "Next Mission in");
      

        EnglishDic.Add(ShowableMessages.inviter_question, "Someone Invite you ?");
        EnglishDic.Add(ShowableMessages.inviter_description, "Enter invitation code here and get 200 gems!");
        EnglishDic.Add(ShowableMessages.sweet_start, "Sweet Start!");
        EnglishDic.Add(ShowableMessages.you_here, "Still Here ?");
        EnglishDic.Add(ShowableMessages.i_am_here, "Yes!");
        EnglishDic.Add(ShowableMessages.reset_cooldown, "Reset Cooldown");
        EnglishDic.Add(ShowableMessages.rate_us, "If you like our game, please rate us 5 stars, Thanks!");
        EnglishDic.Add(ShowableMessages.soon, "Maybe Later");
        EnglishDic.Add(ShowableMessages.dontWant, "Never");
        EnglishDic.Add(ShowableMessages.updateTownHall, "TownHall Upgrade Required");
        EnglishDic.Add(ShowableMessages.availableBlocks, "Available Blocks");
        EnglishDic.Add(ShowableMessages.usedBlocks, "Used Blocks");
    }

    /// <summary>
    /// Returns the message for the current language. The fix flag only matters for Farsi: true, the
    /// default, returns the PersianParser.FixedPersian result, and false returns the text exactly
    /// as stored in FarsiDic. Example: with English selected, GetText(ShowableMessages.Barrack)
    /// returns "Barracks" whatever fix is.
    /// </summary>
    public string GetText(ShowableMessages message , bool fix = true)
    {
        // Reads CurrentLanguage on every call, so a change to that field affects the very next
        // lookup, and the result is not cached anywhere here.
        switch (CurrentLanguage)
        {
            case LanguageEnum.English:
                // The dictionary indexer throws a KeyNotFoundException if the message was never
                // added to EnglishDic.
                return EnglishDic[message];
            case LanguageEnum.Farsi:
                // The lookup happens before any conversion, so a key missing from FarsiDic throws
                // a KeyNotFoundException before PersianParser is called.
                return fix ? PersianParser.FixedPersian(FarsiDic[message]) : FarsiDic[message];
            default:
                // Returned only for a LanguageEnum value outside English and Farsi. It is a fixed
                // literal, not a lookup.
                return "che amme eie akhe !";
        }
    }

    /// <summary>
    /// Returns a tutorial line for the current language. The same switch pattern as GetText
    /// applies, but Farsi text is always passed through PersianParser.FixedPersian, because this
    /// method takes no fix flag.
    /// </summary>
    public string GetTextForTutorial(ShowableMessagesTutorial message)
    {
        switch (CurrentLanguage)
        {
            case LanguageEnum.English:
                return EnglishTutorial[message];
            case LanguageEnum.Farsi:
                // Looks the line up in FarsiTutorial first and then converts it, so a missing key
                // throws a KeyNotFoundException before the parser runs.
                return PersianParser.FixedPersian(FarsiTutorial[message]);
            default:
                return "che amme eie akhe !";
        }
    }

    /// <summary>
    /// Maps a block stat key such as "health", "mass", "ammo", "range", "time", "force", "shield"
    /// or "regen" to its display title in the current language. Any other key throws a
    /// KeyNotFoundException in either language.
    /// </summary>
    public string GetBlockTitle(string key)
    {
        switch (CurrentLanguage)
        {
            case LanguageEnum.English:
                // English titles are returned unchanged. For example, "force" returns "Force".
                return EnglishBlockTitles[key];
            case LanguageEnum.Farsi:
                // Farsi titles are always converted with PersianParser.FixedPersian after the
                // lookup, with no option to skip the conversion.
                return PersianParser.FixedPersian(FarsiBlockTitles[key]);
            default:
                return "che amme eie akhe !";
        }
    }

   
}
