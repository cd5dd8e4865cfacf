/*
 * Holds two fixed lists of gameplay tips, one in Persian and one in English, as public static
 * arrays that callers index directly. The arrays are not kept in step: the Persian list has 32
 * entries and the English list has 29. Up to index 23 the same position holds the same tip in both
 * lists. From index 24 on the positions drift apart, so an index chosen for one array may give a
 * different tip in the other, or fall outside it.
 */
using UnityEngine;

/// <summary>
/// Both fields are plain mutable statics, so any code can replace an array or change its entries,
/// and every other reader sees that change.
/// </summary>
public static class Tip{
	public static string[] tips = new string[] {
		"طلا خيلی مهمه! از طلاهاتون خيلی مراقبت کنين",
		"با ساختن معادن بيشتر و يا غارت طلاهای بقيه، ذخاير خودتون رو افزايش بدين",
		"هر چقدر شهرداری شما سطح بالاتری داشته باشه، ساختمانهای بيشتری ميتونيد بسازيد.",
		"اگر تمام ساختمانهای دشمن رو از بين ببريد، در جنگ پيروز کامل خواهيد بود",
		"بلندترين قلعه در اين بازی ميتونه ۳۰۰ متر ارتفاع داشته باشه!",
		"سعی کنيد پايه قلعه از جنسای قوي\u200Cتر باشه، اگه آهن دارين با چوب نسازين!",
		"به جز طلا، نفت هم ميتونيد استخراج کنيد.",
		"از چيدمان بد حريف، بر ضد خودش استفاده کنيد!",
		"مصالح قلعه اگه روی ساختمان بيفتن، بهش ضربه ميزنن.",
		"حريفهايی که ميتونين بهشون حمله کنيد، معمولا هم سطح شما هستن از نظر تعداد جام.",
		"با استفاده از کوپن زمان، ميتونيد در زمان صرفه جويی کنيد.",
		"طلا و نفت در مخازن خودشون ذخيره ميشن.",
		"با الماس هم ميشه زمان خريد و هم طلاو هم نفت!",
		"حداکثر طول هر قطعه مصالح در ساخت قلعه برابر ۱۱ هست.",
		"هر چی بيشتر جام داشته باشي، رتبه بهتری خواهی داشت، حريفات هم قويتر ميشن!",
		"همونقدر که به شما جام اضافه ميشه، از حريف جام کم ميشه! حساب حسابه!",
		"وقتی به شما حمله ميشه، فقط به مقداری از طلا و نفت شما برای غارت دسترسی دارن.",
		"اگه حوصله نداری صبر کني، يه کوپن زمان استفاده کن!",
		"يه روزی از همين روزا، ميتونی با دوستات گروه تشکيل بدين!",
		"هيچکس نميدونه که موشک حمله هوايی از کجا مياد!",
		"برای افزايش ظرفيت ذخيره اسلحه، انبار اسلحه رو ارتقا بديد.",
		"طناب فقط مقدار خاصی کشيده ميشه، بيشتر نکش!",
		"ساختمان های حريفان رو به آتش بکشيد.",	
		"وقتی بر اثر حمله قلعه شما خراب بشه، دوباره خودش بازسازی ميشه! نگران نباش!",
		"اندکی صبر... دهکده شما نزديک است",
		"گرانيت هم ارزونه، هم کم جا ميگيره، هم قدرتش خوبه، ديگه چی بگم؟",
		"موشک مسير مستقيم رو با يه سرعت ثابت طی ميکنه، فقط نشونه بگير!",
		"بمب چسبان حتما بايد يه چی بهش بخوره تا منفجر بشه.",
		"بمب دقيقا ۱۰ ثانيه بعد از پرتاب منفجر ميشه! طول فيتيلش همينقدره...",
		"کمان بزرگ، موشکی است که منفجر نمي\u200Cشود.",
		"هر روز هديه ای در جوايز روزانه منتظر شماست.",
		"۴ نوع کوپن وجود دارد: زمان، تقويت، طلا، نفت"
	};
	
	/// <summary>
	/// English tips, 29 entries. Index 24 here matches Persian index 26, and after Persian index 29
	/// is skipped, index 27 here matches Persian index 30, so look up a tip by content, not by
	/// position, when pairing the two languages.
	/// </summary>
	public static string[] tipsEnglish = new string[] {
		"Gold is so Important, protect your gold",
		"Build more mines or raid others to expand your resources",
		"Want more buildings? upgrade your town hall.",
		"If you destroy all enemies buildings you'll completely win the battle",
		"Highest Castles have 300-meter height!"        ,
		"Try to use stronger materials in your castle base!",
		"You extract oil like gold.",
		"Use poor castle designs against themselves !" ,
		"If materials drop on the buildings they take damage too.",
		"Your opponent cups are almost as high as yours.",
		"Use the tickets to save time.",
		"Gold & oil being stored in their own storage buildings.",
		"You can buy gold, oil & time with your diamonds!",
		"Maximum length of a material block is 11.",
		"More trophies means higher rank and stronger enemies!",
		"As much as you gain trophies,the opponent losses them!",
		"When an enemy attacks you they can just reach a part of your gold & oil.",
		"If you don't like waiting use time tickets!",
		"One of these days you can make an alliance with your friends!",
		"No body knows that where air strike bomb comes from!",
		"Upgrade your inventory to have more weapon capacity.",
		"Ropes can endure a limited amount of pressure, don't pull too much!",
		"Burn down your enemy buildings.",			
		"If your castle is destroyed after an attack, It rebulids itself!",
		"Rocket goes in a straight line with steady speed, just aim!",
		"Sticky bomb have to stick to something to explode.",
		"Bomb explodes in 10 seconds",
		"There is a gift for you in daily rewards every day.",
		"4 kind of tickets exists: Gold, Oil, Boost & Time "
	};
}
