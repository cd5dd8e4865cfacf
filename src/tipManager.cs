/*
 * Picks one random tip when the object starts and writes it to the tk2dTextMesh on this object.
 * English uses Tip.tipsEnglish; any other language uses Tip.tips, passed through
 * PersianParser.FixedPersian.
 */
using UnityEngine;

public class tipManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
		if (LanguageManager.Instance.CurrentLanguage == LanguageManager.LanguageEnum.English)
        {
            int tipSize = Tip.tipsEnglish.Length;
            // Integer Random.Range excludes the upper bound, so 10 tips give an index of 0 to 9;
            // an empty array gives index 0 and the lookup throws.
            int randomIndex = Random.Range(0, tipSize);
            string tip = Tip.tipsEnglish[randomIndex];

            GetComponent<tk2dTextMesh>().text = tip;
        }
        else
        {
            
            int tipSize = Tip.tips.Length;
            int randomIndex = Random.Range(0, tipSize);
            string tip = Tip.tips[randomIndex];

            GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(tip);
        }
    }
}
