/*
 * Button actions that finish weapon builds, lab upgrades and building upgrades early with gems,
 * plus cancelling a weapon build. When ticket is set, GemToFinish and GemToFinisInLab instead
 * toggle showing between the weapon or lab list and the time-ticket list. FixedUpdate restyles the
 * logo to match that state. Otherwise each action opens the shared gem dialog with a price worked
 * out from the remaining time, and a callback that sends the finish request. The weapon, building
 * and cancel actions do nothing while a tutorial runs; the lab action has no such check.
 */
using UnityEngine;
using System.Linq;

public class gemToFinishButtonHandler : MonoBehaviour {

    public GameManager gm;
    public bool ticket;
    public bool showing;
    tk2dSprite sprite;
    // Use this for initialization
    void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // A missing logo child is swallowed here, which leaves sprite null.
        try
        {
            sprite = transform.Find("logo").GetComponent<tk2dSprite>();
        }
        catch (System.Exception e)
        {

        }
    }

    void GemToFinishWepons()
    {
        if (TutorialManager.Instance.state != TutorialManager.TutorialState.noTutorial)
        {
            return;
        }


        int time = 0;
        time = WeaponManager.Instance.getBuildingQueueTime(GameManager.Instance.activeBarracksDialog);
        // The queue time is divided by the barracks boost before pricing, so 600 seconds with a
        // multiplier of 2 is priced as 300.
        time /= WeaponManager.Instance.getBoostMultiplier(gm.activeBarracksDialog);


        GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemDialog(()=> {
            gm.sendfinishWeaponsRequest();
        }, gm.getRequiredGemForTime(time), -1);

    }

    void GemToFinisInLab()
    {
        if (ticket)
        {
            if (showing)
            {
                LabManager.Instance.labHandler.prepareLabMenu();
                showing = false;
            }

            else
            {
                RewardManager.Instance.makeTimeTicketsForUseLabDialog();
                showing = true;
            }
        }
        else
        {
            GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemDialog(()=> {
                gm.sendfinisLabRequest(LabManager.Instance.upgradeType == LabManager.LabItemType.Material ? "material" : "weapon");
            }, gm.getRequiredGemForTime(LabManager.Instance.timerTickInSeconds), -1);
        }
        
    }

    void FixedUpdate()
    {
        if (ticket)
        {
            // Sprite 17, tinted and centred, marks the ticket list as shown; sprite 14, white and
            // shifted 9 units, marks it as hidden.
            if (showing)
            {
                sprite.spriteId = 17;
                sprite.color = new Color32(255, 201, 105, 255);
                sprite.transform.localPosition = Vector3.zero;
            }
            else
            {
                sprite.spriteId = 14;
                sprite.color = Color.white;
                sprite.transform.localPosition = new Vector3(9, 0);
            }
        }
    }

    void GemToFinish() {
        if (TutorialManager.Instance.state != TutorialManager.TutorialState.noTutorial)
        {
            return;
        }
        
        if(ticket){
            if (showing)
            {
                WeaponManager.Instance.makeWeaponListForBuild(GameManager.Instance.activeBarracksDialog);
                showing = false;
            }

            else
            {
                RewardManager.Instance.makeTimeTicketsForUseWeaponDialog();
                showing = true;
            }
        } else {
            // An upgrade with less time left than the instant-finish limit of the current VIP
            // level is finished at once without the dialog. First throws if no VIP entry matches
            // the level.
            if (GameManager.Instance.getBuildingUpdateTimerRemaining(gm.selectedBuildingName, gm.selectedBuildingIndex) < System.Linq.Enumerable.First<VIPStaticData>(PatchManager.Instance.vipSDs, t => t.level == GameManager.Instance.vipLevel).instantFinishUpgradeTime)
            {
                gm.sendGemToFinishUpdateBuildingRequest(gm.selectedBuildingName, gm.selectedBuildingId,gm.selectedBuildingIndex);
            }
            else
            {
                GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemDialog(()=> {
                    gm.sendGemToFinishUpdateBuildingRequest(gm.selectedBuildingName, gm.selectedBuildingId,gm.selectedBuildingIndex);
                }, GameManager.Instance.getRequiredGemForTime(GameManager.Instance.getBuildingUpdateTimerRemaining(gm.selectedBuildingName, gm.selectedBuildingIndex)), -1);
            }
        }
    }

    void cancellWeapon()
    {
        if (TutorialManager.Instance.state != TutorialManager.TutorialState.noTutorial)
        {
            return;
        }
        // Yes sends the cancel request and no does nothing; the English text is used unless the
        // language is right-to-left.
        GameObject.Find("yesNo").GetComponent<yesNoHandler>().ShowYesNoDialog(() =>
        {
            gm.sendCancellWeapon();
        }, () =>
        {

        }, LanguageManager.Instance.IsRTL() ? PersianParser.FixedPersian("نصف هزینه به شما برمیگردد، مطمئنی؟") : "Only half of the cost will refund!", false);
    }
}
