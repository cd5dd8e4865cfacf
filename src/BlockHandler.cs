/*
 * Runs one placeable block on the player's tower. Its behavior depends on ThisBlock. Start looks
 * up the block's stats in PatchManager.blockPhysicalSDs by type and level, then sets health, mass,
 * ammo and sprite, and starts Updater, which sizes the trigger circle by game mode and refreshes
 * the selection highlight. Solid neighbors with a known tag are kept in TriggerList and registered
 * with their wood_health_manager, chest_health_manager or BuffHandler; exit undoes this. Bullet
 * contacts spend ammo through the Red, Cyan and Yellow reactions, and each spend redraws the range
 * ring through BlockRangeHandler.CreateRange. The mouse handlers drag the block, snap it to a
 * 5-unit grid, turn it into a dot index and send a MOVE_BLOCK request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class BlockHandler : MonoBehaviour
{
    /// <summary>
    /// Each member is cast to int to match the type field of the stats entries; none has no case in
    /// the switches below, so it reaches their default branch and throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public enum BlockType
    {
        none,
        Red,
        Blue,
        Brown,
        Green,
        Purple,
        Yellow, 
        Cyan,
    }

    public enum BuffType
    {
        updateBuff,
        boostBuff,
        readyToBuildBuff
    }

    public BlockType ThisBlock;

    //blocks Stuff
    private bool b_healCoolDown = false;
    /// <summary>
    /// True while a heal started by ActiveHealing is running; _healEffect clears it once HealTime
    /// seconds have passed since f_healStartTime.
    /// </summary>
    private bool b_activeHeal = false;
    private float f_healStartTime;
    /// <summary>
    /// Percent of each target's maximum health restored per pulse; for example 5 on a maximum of
    /// 200 adds 10 health.
    /// </summary>
    public int HealPS;
    /// <summary>
    /// Length of one heal activation in seconds; Start loads it from the stats entry's time field.
    /// </summary>
    public float HealTime;
    /// <summary>
    /// Heal charges left; each ActiveHealing call that passes its guard uses one.
    /// </summary>
    public int HealAmmo;
    public GameObject HealSprite;
    public GameObject HealEffect;

    /// <summary>
    /// Set together with b_yellowCoolDown's partner flag on activation and cleared 0.5 s later by
    /// _yellowCoolDown; ActiveYellow refuses to start while it is set.
    /// </summary>
    private bool b_yellowCoolDown = false;
    /// <summary>
    /// True from ActiveYellow until _yellowEffectTimeController sees yellowTime expire; a neighbor
    /// registered during this window gets the effect at once.
    /// </summary>
    private bool b_activeYellow = false;
    private float f_yellowStartTime;
    public float yellowTime;
    public int yellowAmmo;
    public GameObject yellowSprite;
    public GameObject YellowEffect;

    /// <summary>
    /// Fraction of a wood neighbor's healthMax granted as shield; for example 0.2 on a healthMax of
    /// 500 adds 100 to both nowShield and maxShield.
    /// </summary>
    public float BrownShield;
    public GameObject BrownSprite;
    public GameObject BrownEffect;

    /// <summary>
    /// Charges for dismantling bullets; one is spent per qualifying bullet contact, and none is
    /// spent once it reaches zero.
    /// </summary>
    public int RedAmmo;
    public GameObject RedSprite;
    public GameObject WeaponDismantle;

    public int BlueAmmo;
    /// <summary>
    /// True from a successful ActiveBlue until the active phase of _blueCoolDown ends;
    /// BlueCondition reports it.
    /// </summary>
    public bool b_activeBlue;
    /// <summary>
    /// True only during the 0.5 s after the active phase, when ActiveBlue refuses to fire.
    /// </summary>
    private bool b_cooldown_blue = false;
    public GameObject BlueSprite;
    public GameObject BlueEffect;

    /// <summary>
    /// Works like BrownShield and is kept in the same Browns and BrownsShield lists, so both shield
    /// kinds add to the same totals.
    /// </summary>
    public float PurpleShield;
    public GameObject PurpleSprite;

    public int CyanAmmo;
    /// <summary>
    /// Strength of each of the ten pushes that _addForce applies to a bullet.
    /// </summary>
    public float CyanForce;
    public GameObject CyanSprite;

    /// <summary>
    /// 13 by 13 square centered on the block, rebuilt by calculateZone; OnMouseDown uses it to
    /// decide whether a press starts a drag, and showSelectoratorAfterBuilding tests it for
    /// overlaps.
    /// </summary>
    public Rect zone = new Rect();
    /// <summary>
    /// Set to the block's position when a press begins.
    /// </summary>
    public Vector2 lastValidPosition = new Vector2();
    /// <summary>
    /// Passed to GameManager.isIntersect together with zone.
    /// </summary>
    public int index;
    /// <summary>
    /// Compared with GameManager.selectedBuildingId for selection, and used to find this block's
    /// tower record and to fill MOVE_BLOCK requests.
    /// </summary>
    public int id;
    /// <summary>
    /// With ThisBlock, picks the stats entry in every blockPhysicalSDs lookup.
    /// </summary>
    public int level;

    /// <summary>
    /// Objects currently in contact, plus this block itself, which Start adds; _healEffect heals
    /// every non-null entry.
    /// </summary>
    public List<GameObject> TriggerList = new List<GameObject>();

    /// <summary>
    /// Heal effect objects created for chests and for this block; exit removes a neighbor's entry
    /// by finding its Healoo child.
    /// </summary>
    private List<GameObject> _healsEffector = new List<GameObject>();
    /// <summary>
    /// For wood neighbors this holds the neighbor itself; for chests it holds the Zardoo effect
    /// object created under the chest. affectYellowEffectors and the time controller walk this
    /// list.
    /// </summary>
    public List<GameObject> _yellowEffectors = new List<GameObject>();
    private List<GameObject> _shieldsEffector = new List<GameObject>();

    private GameObject BoostParticle;
    private GameObject Darbast;
    private GameObject UpdateSign;

    /// <summary>
    /// Handles two jobs in one pass: registering buildings and wood blocks as neighbors, then
    /// reacting to bullets or fire by block type.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Trigger colliders are skipped entirely, so neither the registration nor the bullet
        // checks below run for them.
        if (other.isTrigger)
        {
            return;
        }

        if (other.tag.Equals("building") || other.tag.Equals("madeWood") || other.tag.Equals("magicBlock"))
        {
            try
            {
                // The Contains check keeps a neighbor from being registered twice, for example if
                // a second collider on it enters; exit only unregisters objects found in this
                // list.
                if (!TriggerList.Contains(other.gameObject))
                {
                    TriggerList.Add(other.gameObject);
                    if (other.tag.Equals("madeWood") || other.tag.Equals("magicBlock"))
                    {
                        // madeWood and magicBlock both go through wood_health_manager; they differ
                        // only in which renderer the Purple tint uses.
                        wood_health_manager woodManager = other.gameObject.GetComponent<wood_health_manager>();
                        switch (ThisBlock)
                        {
                            case BlockType.Green:

                                // The child is named Healoo so that _healEffect and
                                // OnTriggerExit2D can find it by name later.
                                woodManager.Healers.Add(this);
                                var heal = Instantiate(HealEffect, Vector3.zero, woodManager.transform.rotation);
                                heal.transform.SetParent(woodManager.transform);
                                heal.transform.localPosition = Vector3.zero;
                                heal.name = "Healoo";
                                
                                // Both particle boxes are sized to the neighbor's local scale so
                                // the particles cover its area; setting box on a module copy still
                                // changes the system, because Unity's module structs pass writes
                                // through to it.
                                var p1 = heal.transform.GetChild(0).GetComponent<ParticleSystem>();
                                var p2 = heal.transform.GetChild(1).GetComponent<ParticleSystem>();
                                var s1 = p1.shape;
                                s1.box = new Vector3(woodManager.transform.localScale.x,
                                    woodManager.transform.localScale.y, 1);
                                var s2 = p2.shape;
                                s2.box = new Vector3(woodManager.transform.localScale.x,
                                    woodManager.transform.localScale.y, 1);
                                break;
                            case BlockType.Yellow:
                                // Unlike chests, the wood neighbor itself becomes the effector,
                                // and it gets the effect at once if a Yellow activation is already
                                // running.
                                woodManager.Yellows.Add(this);
                                _yellowEffectors.Add(woodManager.gameObject);
                                if (b_activeYellow)
                                {
                                    affectYellowEffectors();
                                }

                                break;
                            // The shield amount is inserted at this block's index in Browns so
                            // BrownsShield stays aligned and exit can remove exactly what was
                            // added; a BrownShield of 0.1 with healthMax 300 stores 30.
                            case BlockType.Brown:
                                woodManager.Browns.Add(this);
                                var bindex = woodManager.Browns.IndexOf(this);
                                woodManager.BrownsShield.Insert(bindex, BrownShield*woodManager.healthMax);
                                woodManager.nowShield += BrownShield*woodManager.healthMax;
                                woodManager.maxShield += BrownShield*woodManager.healthMax;

                                break;
                            case BlockType.Red:
                                break;
                            case BlockType.Blue:
                                // Blue only joins the neighbor's BuffHandler.Blues list; any buff
                                // it gives is applied there.
                                woodManager.GetComponent<BuffHandler>().Blues.Add(this);


                                break;
                            // Shares the Brown bookkeeping, then tints the neighbor:
                            // SpriteRenderer for madeWood, tk2dSprite otherwise. Exit sets it back
                            // to white.
                            case BlockType.Purple:
                                woodManager.Browns.Add(this);
                                var pindex = woodManager.Browns.IndexOf(this);
                                woodManager.BrownsShield.Insert(pindex, PurpleShield*woodManager.healthMax);
                                woodManager.nowShield += PurpleShield*woodManager.healthMax;
                                woodManager.maxShield += PurpleShield*woodManager.healthMax;
                                if (other.tag.Equals("madeWood"))
                                {
                                    woodManager.GetComponent<SpriteRenderer>().color = new Color32(216, 46, 186, 119);
                                }
                                else
                                {
                                    woodManager.GetComponent<tk2dSprite>().color = new Color32(216, 46, 186, 119);
                                }

                                

                                break;
                            case BlockType.Cyan:
                                break;
                            default:
                                // Reached only for BlockType.none; the exception is caught and
                                // logged below, and the neighbor stays in TriggerList.
                                throw new ArgumentOutOfRangeException();
                        }
                    }

                    else if (other.tag.Equals("building"))
                    {
                        chest_health_manager chestManager = other.gameObject.GetComponent<chest_health_manager>();
                        switch (ThisBlock)
                        {
                            case BlockType.Green:
                                // The heal effect is also added to _healsEffector so exit can
                                // remove it; chests get no rotation, unlike wood neighbors.
                                chestManager.Healers.Add(this);
                                var heal = Instantiate(HealEffect, Vector3.zero, Quaternion.identity);
                                heal.transform.SetParent(chestManager.transform);
                                heal.transform.localPosition = Vector3.zero;
                                heal.name = "Healoo";
                                var p1 = heal.transform.GetChild(0).GetComponent<ParticleSystem>();
                                var p2 = heal.transform.GetChild(1).GetComponent<ParticleSystem>();
                                var s1 = p1.shape;
                                s1.box = new Vector3(chestManager.transform.localScale.x,
                                    chestManager.transform.localScale.y, 1);
                                _healsEffector.Add(heal);
                                break;
                            case BlockType.Yellow:
                                chestManager.Yellows.Add(this);
                                // The effect object, placed 12 units above the chest under the
                                // name Zardoo, is what goes into _yellowEffectors, not the chest
                                // itself.
                                var effect = Instantiate(YellowEffect, Vector3.zero, Quaternion.identity);
                                effect.transform.SetParent(chestManager.transform);
                                effect.transform.localPosition = Vector3.up*12;
                                effect.name = "Zardoo";
                                
                                _yellowEffectors.Add(effect);
                                if (b_activeYellow)
                                {
                                    affectYellowEffectors();
                                }

                                break;
                            case BlockType.Brown:
                                break;
                            case BlockType.Red:
                                break;
                            case BlockType.Blue:
                                chestManager.GetComponent<BuffHandler>().Blues.Add(this);

                                break;
                            case BlockType.Purple:
                                break;
                            case BlockType.Cyan:
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a missing component, is only logged with both object names;
                // the object added to TriggerList above remains there.
                Debug.Log(":::::::::" + other.name + "from:" + gameObject.name);
                Debug.Log(":::::::::" + e.Message);
            }
        }
        // A bullet counts only if its Rigidbody2D mass is above 0.01; Yellow also reacts to
        // fireParticle contacts, which need no mass check.
        if ((ThisBlock == BlockType.Red && other.tag.Equals("bullet") && other.GetComponent<Rigidbody2D>().mass > 0.01f) ||
            (ThisBlock == BlockType.Cyan && other.tag.Equals("bullet") && other.GetComponent<Rigidbody2D>().mass > 0.01f) ||
            (ThisBlock == BlockType.Yellow && other.tag.Equals("bullet") && other.GetComponent<Rigidbody2D>().mass > 0.01f) || 
            ((ThisBlock == BlockType.Yellow && other.tag.Equals("fireParticle"))))
        {
            switch (ThisBlock)
            {
                   case BlockType.Yellow :
                    // ActiveYellow does its own ammo and cooldown checks, so repeated contacts
                    // during an activation spend nothing.
                    ActiveYellow();    
                    break;
                case BlockType.Red:

                    // With no ammo left the bullet is not touched.
                    if (RedAmmo > 0)
                    {
                        RedAmmo--;
                        var blockPhysicalSD =
                            PatchManager.Instance.blockPhysicalSDs.First(
                                t => t.type == (int)ThisBlock && t.level == level);

                        // The range ring is redrawn with the remaining ammo; its size argument is
                        // (range + 7.5) / 10, so a range of 2.5 gives 1.
                        transform.Find("Block Range")
                            .GetComponent<BlockRangeHandler>().CreateRange(RedAmmo, (int)ThisBlock, (blockPhysicalSD.range + 7.5f) / 10);

                        // The bullet is destroyed inside the coroutine after its velocity has been
                        // read for the debris effect.
                        StartCoroutine(_destroyAfterAwhile(other.gameObject));

                    }
                    break;

                // Cyan uses one ammo to push the bullet away from the block.
                case BlockType.Cyan :
                    // Each charged hit shows CyanSprite and starts its own 5 s timer, so with
                    // overlapping hits the first timer to finish hides the sprite.
                    if (CyanAmmo > 0)
                    {
                        CyanAmmo--;
                        CyanSprite.SetActive(true);
                        StartCoroutine(_addForce( other.gameObject));
                        StartCoroutine(_dectivateAfterAwhile());

                    }
                    break;


            }


        }
    }

    /// <summary>
    /// Undoes what OnTriggerEnter2D registered, only for objects still in TriggerList, with the
    /// same tag and type dispatch.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals("building") || other.tag.Equals("madeWood") || other.tag.Equals("magicBlock"))
        {


            if (TriggerList.Contains(other.gameObject))
            {
                try
                {

                    TriggerList.Remove(other.gameObject);

                    if (other.tag.Equals("madeWood") || other.tag.Equals("magicBlock"))
                        {
                            wood_health_manager woodManager = other.gameObject.GetComponent<wood_health_manager>();
                            switch (ThisBlock)
                            {
                                case BlockType.Green:
                                    // The neighbor's heal effect is found by its Healoo name,
                                    // dropped from _healsEffector and destroyed before this block
                                    // leaves Healers.
                                    var auraHeal = woodManager.transform.FindChild("Healoo");
                                    _healsEffector.Remove(auraHeal.gameObject);
                                    Destroy(auraHeal.gameObject);
                                    woodManager.Healers.Remove(this);
                                    break;
                                case BlockType.Yellow:
                                    // Only madeWood neighbors get the fade-out;
                                    // disableYellowEffect would skip a magicBlock anyway. The
                                    // neighbor is not removed from _yellowEffectors here.
                                    woodManager.Yellows.Remove(this);
                                    if (other.tag.Equals("madeWood"))
                                    {
                                        StartCoroutine(disableYellowEffect(woodManager,false));
                                    }
                                    
                                    break;
                                case BlockType.Brown:
                                    // The stored amount at this block's index comes off nowShield,
                                    // and both lists lose the entry at that same position so later
                                    // indices stay aligned.
                                    var bindex = woodManager.Browns.IndexOf(this);
                                    var value = woodManager.BrownsShield[bindex];
                                    woodManager.nowShield -= value;
                                    woodManager.maxShield -= BrownShield * woodManager.healthMax;
                                    woodManager.BrownsShield.RemoveAt(bindex);
                                    woodManager.Browns.Remove(this);
                                    break;
                                case BlockType.Red:
                                    break;
                                case BlockType.Blue:
                                    woodManager.GetComponent<BuffHandler>().Blues.Remove(this);
                                    break;
                                case BlockType.Purple:
                                    // Mirrors the Brown removal, then resets the tint on whichever
                                    // renderer the tag selects.
                                    var pindex = woodManager.Browns.IndexOf(this);
                                    var pvalue = woodManager.BrownsShield[pindex];
                                    woodManager.nowShield -= pvalue;
                                woodManager.maxShield -= PurpleShield * woodManager.healthMax;
                                    woodManager.BrownsShield.RemoveAt(pindex);
                                    woodManager.Browns.Remove(this);
                                    if (other.tag.Equals("magicBlock"))
                                    {
                                        woodManager.GetComponent<tk2dSprite>().color = Color.white;
                                    }
                                    else
                                    {
                                        woodManager.GetComponent<SpriteRenderer>().color = Color.white;
                                    }
                                    break;
                                case BlockType.Cyan:
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }

                        else if (other.tag.Equals("building"))
                        {

                            chest_health_manager chestManager = other.gameObject.GetComponent<chest_health_manager>();
                            switch (ThisBlock)
                            {
                                case BlockType.Green:
                                    // Same Healoo lookup as for wood, under the chest.
                                    var auraHeal = chestManager.transform.FindChild("Healoo");
                                    _healsEffector.Remove(auraHeal.gameObject);
                                    Destroy(auraHeal.gameObject);
                                    chestManager.Healers.Remove(this);
                                    break;
                                case BlockType.Yellow:
                                    // The Zardoo effect is both removed from _yellowEffectors and
                                    // destroyed, so later activations no longer reach this chest.
                                    var auraYellow = chestManager.transform.FindChild("Zardoo");
                                    _yellowEffectors.Remove(auraYellow.gameObject);
                                    Destroy(auraYellow.gameObject);
                                    chestManager.Yellows.Remove(this);
                                    break;
                                case BlockType.Brown:
                                    break;
                                case BlockType.Red:
                                    break;
                                case BlockType.Blue:
                                    chestManager.GetComponent<BuffHandler>().Blues.Remove(this);

                                    break;
                                case BlockType.Purple:
                                    break;
                                case BlockType.Cyan:
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }

                }
                catch (Exception e)
                {
                    Debug.Log(":::::::" + e.Message);
                    Debug.Log(":::::::" + other.name + "from:" + gameObject.name);
                }
            }

        }

    }

    /// <summary>
    /// Fades the Invulnerable overlay of a wood block by 0.1 alpha every 0.05 s, then stops its
    /// particle system. From full alpha this takes about nine or ten steps, roughly half a second.
    /// </summary>
    public IEnumerator disableYellowEffect(wood_health_manager whm ,bool enable)
    {
        // A null manager, which chest effect objects produce, or a magicBlock makes this a no-op.
        if (whm != null && whm.tag!="magicBlock")
        {
            var renderer = whm.transform.Find("Invulnerable").GetComponent<SpriteRenderer>();
            // The renderer is checked each step, and whm is checked again after the loop, because
            // the block can be destroyed during the waits; Unity's == treats destroyed objects as
            // null.
            while (renderer != null && renderer.color.a > 0.1f)
            {
                whm.transform.Find("Invulnerable").GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.1f);
                yield return new WaitForSeconds(0.05f);
            }
            if (whm != null)
            {

                whm.transform.Find("Invulnerable/particle").GetComponent<ParticleSystem>().Stop();

            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Updater does its own stats lookup, so it does not rely on the fields set below.
        StartCoroutine(Updater());
        // First throws InvalidOperationException if no stats entry matches this type and level,
        // which aborts the rest of Start.
        var blockPhysicalSD =
            PatchManager.Instance.blockPhysicalSDs.First(
                t => t.type == (int)ThisBlock && t.level == level);

        // The ring starts with the full ammo count from the stats entry.
        transform.Find("Block Range")
            .GetComponent<BlockRangeHandler>().CreateRange(blockPhysicalSD.ammo, (int)ThisBlock, (blockPhysicalSD.range + 7.5f)/10);
        // This block's own wood_health_manager starts at full health from the stats entry.
        GetComponent<wood_health_manager>().healthMax = blockPhysicalSD.health;
        GetComponent<wood_health_manager>().health = blockPhysicalSD.health;

        if (ThisBlock == BlockType.Yellow)
        {
            yellowAmmo = blockPhysicalSD.ammo;


        }
        if (ThisBlock == BlockType.Red)
        {
            RedAmmo = blockPhysicalSD.ammo;
        }
        if (ThisBlock == BlockType.Blue)
        {
            BlueAmmo = blockPhysicalSD.ammo;
        }
        if (ThisBlock == BlockType.Green)
        {
            HealAmmo = blockPhysicalSD.ammo;
            HealPS = blockPhysicalSD.regen;
            HealTime = blockPhysicalSD.time;
            b_cooldown_blue = false;
        }

        GetComponent<Rigidbody2D>().mass = blockPhysicalSD.mass;
        GetComponent<tk2dSprite>().spriteId = BlockForgeHandler.getBlockSpriteIdByType(ThisBlock);
        myY = transform.FindChild("selectorator").GetComponent<tk2dSprite>().scale.y;

        calculateZone();

        // Listing the block itself makes every heal pulse also reach its own wood_health_manager.
        TriggerList.Add(gameObject);
        switch (ThisBlock)
        {
            case BlockType.Green:
                GetComponent<wood_health_manager>().Healers.Add(this);
                var heal = Instantiate(HealEffect, Vector3.zero, Quaternion.identity);
                heal.transform.SetParent(transform);
                heal.transform.localPosition = Vector3.zero;
                heal.name = "Healoo";
                var p1 = heal.transform.GetChild(0).GetComponent<ParticleSystem>();
                var p2 = heal.transform.GetChild(1).GetComponent<ParticleSystem>();

                _healsEffector.Add(heal);
                // Runs for the block's whole life and only heals while ActiveHealing's flag is
                // set.
                StartCoroutine(_healEffect());
                break;
            case BlockType.Yellow:
                GetComponent<wood_health_manager>().Yellows.Add(this);

                break;
            case BlockType.Brown:
                // On itself the shield value is added as stored, not multiplied by healthMax as it
                // is for neighbors.
                GetComponent<wood_health_manager>().Browns.Add(this);
                var index = GetComponent<wood_health_manager>().Browns.IndexOf(this);
                GetComponent<wood_health_manager>().BrownsShield.Insert(index, BrownShield);
                GetComponent<wood_health_manager>().nowShield += BrownShield;
                GetComponent<wood_health_manager>().maxShield += BrownShield;
                break;
            case BlockType.Red:
                break;
            case BlockType.Blue:
                // Blue registers with its own BuffHandler and shows BlueEffect from the start.
                GetComponent<BuffHandler>().Blues.Add(this);

                BlueEffect.SetActive(true);
                break;
            case BlockType.Purple:
                break;
            case BlockType.Cyan:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        

        

    }

    #region blocks functions

    #region healing
    /// <summary>
    /// Starts one heal activation if none is running, the 0.5 s cooldown is clear, and ammo
    /// remains; otherwise nothing happens.
    /// </summary>
    public void ActiveHealing()
    {
        var blockPhysicalSD =
           PatchManager.Instance.blockPhysicalSDs.First(
               t => t.type == (int)ThisBlock && t.level == level);

        // The stats lookup above runs even when this guard fails, so a missing entry throws on
        // every call.
        if (!b_activeHeal && !b_healCoolDown && HealAmmo > 0)
        {
            HealAmmo--;
           
            transform.Find("Block Range")
             .GetComponent<BlockRangeHandler>().CreateRange(HealAmmo, (int)ThisBlock, (blockPhysicalSD.range + 7.5f) / 10);

            // Recording f_healStartTime here is what _healEffect compares against HealTime.
            b_healCoolDown = true;
            b_activeHeal = true;
            f_healStartTime = Time.time;
            StartCoroutine(_healCoolDown());
        }
    }

    /// <summary>
    /// Polls every 0.1 s. While a heal is active, each pass heals every listed object and then
    /// waits 0.99 s, so HealTime 5 with HealPS 10 gives about five pulses of 10% maximum health
    /// each.
    /// </summary>
    private IEnumerator _healEffect()
    {
        while (true)
        {
            if (b_activeHeal)
            {
                if (f_healStartTime + HealTime > Time.time)
                {
                    for (int i = 0; i < TriggerList.Count; i++)
                    {
                        // Destroyed entries stay in the list but compare null and are skipped.
                        if (TriggerList[i] != null)
                        {
                            try
                            {
                                chest_health_manager chestManager = TriggerList[i].GetComponent<chest_health_manager>();

                                // Chest heal: a maximum of 400 with HealPS 5 adds 20, then the
                                // result is clamped to the maximum.
                                chestManager.health += chestManager.maxHealth * (HealPS / 100f);
                                GameObject heal = chestManager.transform.FindChild("Healoo").gameObject;
                                    heal.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                                    heal.transform.GetChild(1).GetComponent<ParticleSystem>().Play();

                                chestManager.health = Mathf.Min(chestManager.maxHealth, chestManager.health);
                                if (chestManager.maxHealth < chestManager.health)
                                    chestManager.health = chestManager.maxHealth;

                                // The bar value is maxHealth minus health plus 1, so a full chest
                                // gives 1 and 390 of 400 gives 11.
                                chestManager.healthBar.GetComponent<barHandler>().now = Mathf.Abs(chestManager.maxHealth - chestManager.health + 1);
                            }
                            catch (Exception)
                            {
                                    // An entry without chest_health_manager makes the try block
                                    // throw on its first access, and this branch heals it as a
                                    // wood block instead; this covers wood neighbors and the block
                                    // itself.
                                    wood_health_manager woodManager = TriggerList[i].GetComponent<wood_health_manager>();

                                    GameObject heal = woodManager.transform.FindChild("Healoo").gameObject;
                                    heal.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                                    heal.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
                                    var s = heal.transform.GetChild(1).GetComponent<ParticleSystem>().shape;
                                    s.box = new Vector3(woodManager.transform.localScale.x,
                                        woodManager.transform.localScale.y, 1);

                                    // healthMax 250 with HealPS 4 adds 10, clamped to healthMax;
                                    // checkSpriteForDamage then refreshes the damage sprite.
                                    woodManager.health += woodManager.healthMax * (HealPS / 100f);
                                    woodManager.health = Mathf.Min(woodManager.healthMax, woodManager.health);
                                    woodManager.checkSpriteForDamage();
                            }
                            

                        }
                    }
                    yield return new WaitForSeconds(.99f);

                }
                else
                {
                    // Clearing the flag stops the pulses, but the loop keeps polling for the next
                    // activation.
                    b_activeHeal = false;
                }

            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator _healCoolDown()
    {
        yield return new WaitForSeconds(0.5f);
        b_healCoolDown = false;
    }

    #endregion

    #region Yellow
    /// <summary>
    /// Starts one Yellow activation if none is running, the 0.5 s cooldown is clear and ammo
    /// remains. yellowTime is reloaded from stats on every call, even when the guard fails.
    /// </summary>
    public void ActiveYellow()
    {
        var blockPhysicalSD =
            PatchManager.Instance.blockPhysicalSDs.First(
                t => t.type == (int)ThisBlock && t.level == level);

        yellowTime = blockPhysicalSD.time;
        if (!b_activeYellow && !b_yellowCoolDown && yellowAmmo > 0)
        {
            yellowAmmo--;
            transform.Find("Block Range")
             .GetComponent<BlockRangeHandler>().CreateRange(yellowAmmo, (int)ThisBlock, (blockPhysicalSD.range + 7.5f) / 10);

            b_yellowCoolDown = true;
            b_activeYellow = true;
            f_yellowStartTime = Time.time;
            StartCoroutine(_yellowCoolDown());
            // Each activation gets its own time controller, which ends itself after switching the
            // effect off.
            StartCoroutine(_yellowEffectTimeController());
            // Existing effectors get the effect at once; neighbors that arrive later get it from
            // OnTriggerEnter2D while the flag is set.
            affectYellowEffectors();

        }
    }

    /// <summary>
    /// Turns the invulnerability visuals on for every live effector. Destroyed entries are pruned
    /// first with Unity's null check.
    /// </summary>
    private void affectYellowEffectors()
    {
        _yellowEffectors = _yellowEffectors.Where(t=>t!=null).ToList();
        for (int i = 0; i < _yellowEffectors.Count; i++)
        {
            // Shield-tagged effectors run their own RunYellow logic instead of the overlay.
            if (_yellowEffectors[i].CompareTag("shield"))
            {
                _yellowEffectors[i].GetComponent<RunYellow>().startYellow();
            }
            else
            {
                // The overlay is reset to full scale and full white, its particle box is sized to
                // the effector's scale and played; an effector missing these children throws, and
                // the empty catch skips it.
                try
                {
                    var yellow = _yellowEffectors[i];
                    yellow.transform.Find("Invulnerable").localScale = Vector3.one;
                    yellow.transform.Find("Invulnerable").GetComponent<SpriteRenderer>().color = Color.white;
                    var particle = yellow.transform.Find("Invulnerable/particle").GetComponent<ParticleSystem>();
                    var shape = particle.shape;
                    shape.box = new Vector3(yellow.transform.localScale.x, yellow.transform.localScale.y, 1);
                    particle.Play();
                }
                catch (Exception)
                {
                }
            }


        }
        
    }

    /// <summary>
    /// Checks every 0.9 s plus 0.1 s. The first check after yellowTime expires switches every
    /// effector off, and the next pass sees the cleared flag and exits. With yellowTime 3 the
    /// effect ends up to about a second late.
    /// </summary>
    private IEnumerator _yellowEffectTimeController()
    {
        while (true)
        {
            if (b_activeYellow)
            {
                if (f_yellowStartTime + yellowTime > Time.time)
                {
                    yield return new WaitForSeconds(.9f);
                }
                else
                {
                    // The flag is cleared before the loop, so a trigger arriving during shutdown
                    // does not reapply the effect.
                    b_activeYellow = false;
                    _yellowEffectors = _yellowEffectors.Where(t => t != null).ToList();
                    for (int i = 0; i < _yellowEffectors.Count; i++)
                    {
                        if (_yellowEffectors[i] == null)
                        {
                            continue;
                        }
                        if (_yellowEffectors[i].CompareTag("shield"))
                        {
                            _yellowEffectors[i].GetComponent<RunYellow>().FinishYellow();
                        }
                        else
                        {
                            try
                            {
                                
                                // Chest effect objects have no wood_health_manager, so they pass
                                // null and the fade does nothing for them.
                                StartCoroutine(disableYellowEffect(   _yellowEffectors[i].GetComponent<wood_health_manager>(),false));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            else
            {
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Only gates ActiveYellow for 0.5 s after an activation.
    /// </summary>
    private IEnumerator _yellowCoolDown()
    {
        yield return new WaitForSeconds(0.5f);
        b_yellowCoolDown = false;
    }

    /// <summary>
    /// Lets other components ask whether a Yellow activation is running.
    /// </summary>
    public bool CheckYellow() { return b_activeYellow; }

    #endregion

    #region red

    /// <summary>
    /// Replaces a bullet with WeaponDismantle debris that flies on in the bullet's direction and
    /// freezes after 0.5 s.
    /// </summary>
    private IEnumerator _destroyAfterAwhile(GameObject bullet)
    {
        // Velocity is read before the bullet is destroyed below.
        var vel = bullet.GetComponent<Rigidbody2D>().velocity;
        var wd = Instantiate(WeaponDismantle,bullet.transform.position,Quaternion.identity) as GameObject;
        // The debris is pushed with 60 times the bullet's velocity; its particle velocity and
        // force use the bullet's x for x and its y for z, passed through MappedFloat.
        wd.GetComponent<Rigidbody2D>().AddForce(new Vector2(vel.x*60,vel.y*60));
        var ps = wd.transform.GetChild(0).GetComponent<ParticleSystem>().velocityOverLifetime;
        ps.x= MappedFloat(vel.x);
        ps.z = MappedFloat(vel.y);
        var ps2 = wd.transform.GetChild(0).GetComponent<ParticleSystem>().forceOverLifetime;
        ps2.x = MappedFloat(vel.x);
        ps2.z = MappedFloat(vel.y);

        Destroy(bullet);
        yield return new WaitForSeconds(0.5f);
        // Making the body kinematic stops the physics push after half a second.
        wd.GetComponent<Rigidbody2D>().isKinematic = true;
    
    }

    /// <summary>
    /// Returns 20·atan(f), which is bounded between about −31.4 and 31.4: f = 1 gives about 15.7, f
    /// = 10 about 29.4.
    /// </summary>
    private float MappedFloat(float f)
    {
        var atan = Mathf.Atan(f)*20;
        return atan;
    }




    #endregion

    #region blue

    /// <summary>
    /// Fires the Blue effect and returns true if it was not active, ammo remains and the
    /// post-active cooldown is over; otherwise it returns false and changes nothing.
    /// </summary>
    public bool ActiveBlue()
    {
        if (!b_activeBlue && BlueAmmo > 0 && !b_cooldown_blue)
        {

            // The effect instance is parented to the block and played by waterSpoosh.spoosh.
            var be = Instantiate(BlueEffect, transform.position, Quaternion.identity) as GameObject;
            be.transform.parent = transform;
            be.GetComponent<waterSpoosh>().spoosh();

            BlueAmmo--;
            var blockPhysicalSD =
            PatchManager.Instance.blockPhysicalSDs.First(
                t => t.type == (int)ThisBlock && t.level == level);

            transform.Find("Block Range")
             .GetComponent<BlockRangeHandler>().CreateRange(BlueAmmo, (int)ThisBlock, (blockPhysicalSD.range + 7.5f) / 10);
           
            b_activeBlue = true;
            StartCoroutine(_blueCoolDown());
            return true;
        }
        else return false;

    }

    /// <summary>
    /// Reports whether a Blue activation is in its active phase.
    /// </summary>
    public bool BlueCondition() { return b_activeBlue; }
    /// <summary>
    /// Keeps the block active for the stats entry's time in whole seconds, then blocks new
    /// activations for 0.5 s. With time 4 it is active for 0–4 s and refuses until 4.5 s.
    /// </summary>
    private IEnumerator _blueCoolDown()
    {
        int activeTime =
        PatchManager.Instance.blockPhysicalSDs.First(
            t => t.type == (int) ThisBlock && t.level == level).time;
        // The duration is read when the coroutine starts, so a level change during it has no
        // effect.
        yield return new WaitForSeconds(activeTime);
        b_cooldown_blue = true;
        b_activeBlue = false;
        yield return new WaitForSeconds(0.5f);
        b_activeBlue = false;
        b_cooldown_blue = false;
    }


    #endregion

    #region cyan

    /// <summary>
    /// Pushes a bullet away from the block ten times, 0.05 s apart, about half a second in all.
    /// </summary>
    private IEnumerator _addForce (GameObject bullet)
    {
        // The direction is fixed at contact time from the block's center to the bullet; a bullet
        // at (12, 5) near a block at (10, 5) is pushed along (1, 0).
        Vector2 forceVector = new Vector2(bullet.transform.position.x - transform.position.x, bullet.transform.position.y - transform.position.y);
        forceVector = forceVector.normalized;
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.05f);
            bullet.GetComponent<Rigidbody2D>().AddForce(forceVector * CyanForce);
        }
            
        

    }

    /// <summary>
    /// Hides CyanSprite 5 s after one charged hit.
    /// </summary>
    private IEnumerator _dectivateAfterAwhile()
    {
        yield return new WaitForSeconds(5f);
        CyanSprite.SetActive(false);
    }
    #endregion

    #endregion

    #region zone calculate

    /// <summary>
    /// Centers a 13 by 13 square on the block: at (20, 45) it spans x 13.5–26.5 and y 38.5–51.5.
    /// </summary>
    private void calculateZone()
    {
        zone = new Rect(transform.position.x - 6.5f, transform.position.y - 6.5f, 13, 13);
    }

    /// <summary>
    /// Returning 0 makes the margin terms in the snapping formulas have no effect.
    /// </summary>
    private float getBuildingMargin()
    {
        return 0;
    }

    #endregion

    /// <summary>
    /// Outlines zone with one color per edge using Debug.DrawLine, which only shows in the editor's
    /// Scene view; Updater redraws it every 0.2 s.
    /// </summary>
    private void drawBuildingRect()
    {
        Debug.DrawLine(new Vector2(zone.xMin, zone.yMin), new Vector2(zone.xMax, zone.yMin), Color.red);
        Debug.DrawLine(new Vector2(zone.xMin, zone.yMin), new Vector2(zone.xMin, zone.yMax), Color.blue);
        Debug.DrawLine(new Vector2(zone.xMin, zone.yMax), new Vector2(zone.xMax, zone.yMax), Color.yellow);
        Debug.DrawLine(new Vector2(zone.xMax, zone.yMax), new Vector2(zone.xMax, zone.yMin), Color.magenta);
    }

    /// <summary>
    /// Marks the block's position as valid; OnMouseUp calls it on every block after a move.
    /// </summary>
    public void checkForValidity()
    {
        validPos = true;
    }

    /// <summary>
    /// Every 0.2 s it sets the trigger radius for the mode, updates the selection highlight and
    /// rebuilds zone for the current position. The stats entry is read once when it starts.
    /// </summary>
    private IEnumerator Updater()
    {
        CircleCollider2D triger = GetComponent<CircleCollider2D>();
        var blockPhysicalSD =
            PatchManager.Instance.blockPhysicalSDs.First(
                t => t.type == (int)ThisBlock && t.level == level);
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            drawBuildingRect();
            // In test or battle mode the radius is 7.5 plus range, so range 2.5 gives 10;
            // elsewhere it shrinks to 0.1, so the block reaches far fewer neighbors outside those
            // modes.
            if (GameManager.Instance.testMode || GameManager.Instance.battleMode)
            {
                triger.radius = 7.5f + blockPhysicalSD.range;
            }
            else
            {
                triger.radius = 0.1f;
            }
            // Green means this block is the current selection, shown by id matching with name none
            // and index −1, the same triple OnMouseUp writes; test mode always clears it.
            if (GameManager.Instance.testMode)
            {
                GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.clear);
            }
            else if (GameManager.Instance.selectedBuildingId == id
                && GameManager.Instance.selectedBuildingName == BuildingHandler.BuildingTypes.none
                && GameManager.Instance.selectedBuildingIndex == -1)
            {
                GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.green);
            }
            else GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.clear);
            // Rebuilt every pass so zone follows drags and snaps.
            calculateZone();
            
        }
    }

    /// <summary>
    /// Begins a press. In test mode or with panning disabled downCalled stays false, which makes
    /// OnMouseDrag and OnMouseUp ignore this press.
    /// </summary>
    private void OnMouseDown()
    {

        if (GameManager.Instance.testMode
            || !GameManager.Instance.enablePan)
        {
            downCalled = false;
            return;
        }
        downCalled = true;

        firstOfDrag = true;
        // During a tutorial the flags are set but no drag data is prepared.
        if ((TutorialManager.Instance.state != TutorialManager.TutorialState.noTutorial) ) return;

            Vector3 posOnScreen = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            Vector3 from = new Vector3(Input.mousePosition.x, Input.mousePosition.y, posOnScreen.z);
            // The start point in viewport coordinates lets OnMouseUp tell a tap from a drag.
            mouseFirstPos = Camera.main.ScreenToViewportPoint(from);
            lastValidPosition = transform.position;

            dragging = true;

            screenPoint = Camera.main.WorldToScreenPoint(transform.position);
            // offset keeps the grab point under the cursor, so the block does not jump to center
            // on the pointer.
            offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

            Vector3 temp2 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
            Vector3 po = Camera.main.ScreenToWorldPoint(temp2);

            // A press whose world point falls outside zone does not count as dragging.
            if (po.x > zone.xMax || po.x < zone.xMin || po.y > zone.yMax || po.y < zone.yMin)
            {
                dragging = false;
            }
        

    }


    /// <summary>
    /// Gate set by OnMouseDown; drag and release do nothing without it.
    /// </summary>
    public bool downCalled = false;
    /// <summary>
    /// Recomputed on each drag frame; OnMouseUp reads it to decide whether a long drag still opens
    /// the menu.
    /// </summary>
    public bool meSelect;
    /// <summary>
    /// Makes the placement dots appear only once per press.
    /// </summary>
    public bool firstOfDrag;

    /// <summary>
    /// Moves the block with the pointer, but only while it is already the selected block; selection
    /// comes from an earlier tap in OnMouseUp.
    /// </summary>
    private void OnMouseDrag()
    {

        if (TutorialManager.Instance.state != TutorialManager.TutorialState.noTutorial || !downCalled) return;

        // Same selection test as Updater's green highlight.
        meSelect = (GameManager.Instance.selectedBuildingId == id
             && GameManager.Instance.selectedBuildingName == BuildingHandler.BuildingTypes.none
             && GameManager.Instance.selectedBuildingIndex == -1);

        if (meSelect)
        {
            GameManager.Instance.enablePan = false;

            // track movement of mouse
            Vector3 temp2 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(temp2);

            curPosition += offset;

            // townHallSDs is indexed directly by townHallLevel.
            int castleHeight = PatchManager.Instance.townHallSDs[GameManager.Instance.townHallLevel].castleHeight;

            if (firstOfDrag)
            {
                GameManager.Instance.setDotsVisible(true);
                firstOfDrag = false;
            }

            // x is clamped to 5–280 and y to 5 up to castleHeight·45 − 5; castleHeight 2 allows y
            // from 5 to 85.
            transform.position = new Vector3(Mathf.Clamp(curPosition.x, 5, 280),
                Mathf.Clamp(curPosition.y, 5, castleHeight*45 - 5), 0);
        }

    }


    private Vector3 screenPoint;
    private Vector3 offset;

    private bool dragging = false;

    public bool validPos = false;
    public bool enemyBuilding = false;

    public int intPosition;
    public float myY;


    public Vector2 mouseFirstPos;

    /// <summary>
    /// Finishes a press: snaps and saves a moved block, then opens its menu if the press was a tap
    /// or the block was selected.
    /// </summary>
    private void OnMouseUp()
    {
        // The selection ban, visit mode or a press that never started ends the release here.
        if (GameManager.buildingSelectionBann || GameManager.Instance.visitMode || !downCalled) return;

        // The old index is kept so the request's last callback can put the block back.
        int oldPos = intPosition;
        intPosition = calculatePositionDot();
        GameManager.Instance.playerTowerObj.getBlockById(id).position = intPosition;
        dragging = false;
        // Snaps both axes to the nearest multiple of 5: (23.4, 47.6) becomes (25, 50).
        transform.position =
            new Vector3(5 * Mathf.RoundToInt((transform.position.x - getBuildingMargin()) / 5) + getBuildingMargin(),
                5 * Mathf.RoundToInt(transform.position.y / 5), 0);



        // The index is recomputed after snapping, so the tower record written above is overwritten
        // only through this final value being compared below.
        intPosition = calculatePositionDot();
        // A request is sent only when the snapped dot differs from where the block started.
        if (intPosition != oldPos)
        {
            AddMoveRemoveBlockRequest req = new AddMoveRemoveBlockRequest();
            req.command = (int)WebSocketCommand.Command.MOVE_BLOCK;
            req.id = id;
            req.newPosition = intPosition;
            req.blockType = (int)GameManager.Instance.playerTowerObj.getBlockById(id).blockType;

            // The last callback restores the old index in the tower record, clears validPos so
            // moveToPosition does not return early, and moves the block back to that dot.
            WebSocketManager.Instance.ConvertToMsgPckAndSend(req, null, delegate {  }, delegate
            {
                intPosition = oldPos;
                GameManager.Instance.playerTowerObj.getBlockById(id).position = oldPos;
                validPos = false;
                moveToPosition();
            });
        }



        calculateZone();
        // Every block, not just this one, has its validity reset after a move.
        for (int j = 0; j < GameManager.Instance.blocks.Count; j++)
        {
            GameManager.Instance.blocks[j].GetComponent<BlockHandler>().checkForValidity();
        }

        GameManager.Instance.enablePan = true;

            Vector3 posOnScreen = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            Vector3 from = new Vector3(Input.mousePosition.x, Input.mousePosition.y, posOnScreen.z);
            Vector3 mouseSecondPos = Camera.main.ScreenToViewportPoint(from);
            // Viewport coordinates run from 0 to 1, so moving more than a fifth of the screen on
            // an unselected block counts as a drag and no menu opens.
            if (Vector2.Distance(mouseFirstPos, mouseSecondPos) > 0.2f && !meSelect) return;

            // Writing name none, index −1 and this id makes this block the selection Updater and
            // OnMouseDrag look for.
            GameManager.Instance.selectedBuildingName = BuildingHandler.BuildingTypes.none;
            GameManager.Instance.selectedBuildingIndex = -1;
            GameManager.Instance.selectedBuildingId = id;
            if (GameManager.Instance.towerEditingMode)
            {
                GameManager.Instance.hideTowerEditUI();
            }
            else
            {
                GameManager.Instance.HideBottomMenus();
            }
            // The menu is rebuilt on every tap, and its availability handler is pointed at a fixed
            // screen spot.
            GameObject menuObject = getBlockMenuObject();
            GameManager.Instance.blockSelectedInTown = true;
            menuObject.GetComponent<ui_availibility_handler>().totalX = 0.5f;
            menuObject.GetComponent<ui_availibility_handler>().totalY = 0.12f;
                displayMenu buildingMenu = GameObject.Find("InterfaceManager").GetComponent<displayMenu>();
                buildingMenu.hideAllDialogs();
    }

    /// <summary>
    /// Fills the shared building menu for this block: sets the name label, replaces all buttons
    /// with Remove and Info, centers the row and returns the parent holding both label and buttons.
    /// </summary>
    private GameObject getBlockMenuObject()
    {
        GameObject menuObject = GameObject.Find("BuildingMenuButtons");
        // Farsi text goes through PersianParser.FixedPersian, with the level part placed before
        // the block name; other languages get "Name Lvl N".
        if (LanguageManager.Instance.CurrentLanguage == LanguageManager.LanguageEnum.Farsi)
        {
            menuObject.transform.parent.Find("name").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(" سطح " + level + "") +
                PersianParser.FixedPersian(GameManager.Instance.patchManager.getBlockNameByType(ThisBlock));
        }
        else
        {
            menuObject.transform.parent.Find("name").GetComponent<tk2dTextMesh>().text = GameManager.Instance.patchManager.getBlockNameByType(ThisBlock) +
                                                                                       " Lvl " + level + "";
        }

        // Destroy is deferred to the end of the frame, so childCount and the child indices stay
        // stable while this loop runs.
        for (int i = 0; i < menuObject.transform.childCount; i++)
        {
            Destroy(menuObject.transform.GetChild(i).gameObject);
        }
        float buildingButtonsXMargin = 11.35f;

        int numOfButtons = 0;


       
        GameObject removeButton = Instantiate(Resources.Load("UIOPrefabs/RemoveBlockButton")) as GameObject;
        removeButton.transform.parent = menuObject.transform;
        removeButton.transform.localScale = new Vector3(0.53f, 0.53f, 1);
        removeButton.transform.localPosition = new Vector3(0, 0, 0);
        numOfButtons++;

        GameObject infoButton = Instantiate(Resources.Load("UIOPrefabs/InfoButton")) as GameObject;
        infoButton.transform.parent = menuObject.transform;
        infoButton.transform.localScale = new Vector3(0.53f, 0.53f, 1);
        infoButton.transform.localPosition = new Vector3(numOfButtons * buildingButtonsXMargin, 0, 0);
        numOfButtons++;


        // The row is shifted left by half its width: with two buttons 11.35 apart it moves by
        // −5.675, placing them at −5.675 and 5.675.
        menuObject.transform.localPosition = new Vector2((numOfButtons - 1) * 0.5f * (-buildingButtonsXMargin), 0);


        // The parent is returned because it holds both the name label and the button row.
        return menuObject.transform.parent.gameObject;
    }

    /// <summary>
    /// After a short delay it snaps a newly built block, colors its selector red or yellow by
    /// overlap, records validPos and saves the castle.
    /// </summary>
    public IEnumerator showSelectoratorAfterBuilding()
    {
        yield return new WaitForSeconds(0.1f);


        dragging = false;
        checkForValidity();


        // x snaps to multiples of 5 and y to multiples of 45, so y = 70 rounds 1.56 to 2 and
        // becomes 90.
        transform.position = new Vector3(5 * Mathf.RoundToInt(transform.position.x / 5) + getBuildingMargin(),
            45 * Mathf.RoundToInt(transform.position.y / 45), 0);
        calculateZone();

        GameManager.Instance.enablePan = true;

        // Overlap is tested on the zone rebuilt from the snapped position.
        if (GameManager.Instance.isIntersect(zone, BuildingHandler.BuildingTypes.none, index, false))
        {
            GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.red);
            validPos = false;
        }
        else
        {
            GetComponentInChildren<selectoratorHandler>().Show(selectoratorHandler.SelectionColor.yellow);

            validPos = true;
        }

        // The save request is sent whether or not the position overlaps.
        GameManager.Instance.sendSaveCastleRequest();
    }

    /// <summary>
    /// Places the block on the dot at intPosition unless validPos is already set; intPosition must
    /// be a valid index into the dot list.
    /// </summary>
    public void moveToPosition()
    {
        {
            {
                if (validPos) return;
                calculateZone();
                dotSystemMaker dotMaker = GameObject.Find("InterfaceManager").GetComponent<dotSystemMaker>();
                List<Vector3> dotPoses = dotMaker.getDotPoses();
                // The dot's x and y become the position, and z is set to 0.
                transform.position = new Vector2(dotPoses[intPosition].x, dotPoses[intPosition].y);
                calculateZone();
            }
        }
    }

    /// <summary>
    /// Walks candidate dot indices of the form j·46 + k until validPos holds, or gives up with a
    /// toast and destroys the block.
    /// </summary>
    public void moveToFirstValidPos()
    {
        checkForValidity();
        int castleHeight;
        // Town hall levels map to castle heights: below 3 gives 1, 3–4 give 2, 5–6 give 3, 7–8
        // give 4, and higher gives 5.
        if (GameManager.Instance.townHallLevel < 3)
        {
            castleHeight = 1;
        }
        else if (GameManager.Instance.townHallLevel >= 3 && GameManager.Instance.townHallLevel < 5)
        {
            castleHeight = 2;
        }
        else if (GameManager.Instance.townHallLevel >= 5 && GameManager.Instance.townHallLevel < 7)
        {
            castleHeight = 3;
        }
        else if (GameManager.Instance.townHallLevel >= 7 && GameManager.Instance.townHallLevel < 9)
        {
            castleHeight = 4;
        }
        else
        {
            castleHeight = 5;
        }

        int j = 0;
        int k = 1;

        bool first = true;
        while (true)
        {
            if ((validPos)) return;
            if (first)
            {
                // The first candidate is j = 0, k = 1, which is index 1.
                intPosition = j * 46 + k;
                first = false;
            }
            else
            {
                // Each later step keeps k and raises j by one: 1, 47, 93 and so on.
                j = intPosition/46;
                k = intPosition%46;
                j++;
                intPosition = j*46 + k;
            }

            // k may not exceed castleHeight·9; with castleHeight 2 the scan stops once k reaches
            // 19.
            if (k > castleHeight*9)
            {
                GameManager.Instance.showToast("هیچ جای مناسبی برای ساخت این ساختمان نیست.", true);
                StartCoroutine(destroyAfterWhile());
                break;
            }
            // Past 2667 the scan wraps to j = 0 with the next k: with k = 1 the index after 2623
            // would be 2669, so it restarts at 2.
            if (intPosition > 2667)
            {
                j = 0;
                k++;
                intPosition = j*46 + k;
            }
            moveToPosition();
            checkForValidity();
        }

    }

    /// <summary>
    /// Turns the block's position into a dot index by rounding both axes to fifths: (25, 50) gives
    /// 5·46 + 10 = 240.
    /// </summary>
    private int calculatePositionDot()
    {
        Vector2 pos = new Vector2(transform.position.x, transform.position.y);
        int i = 0;

        int x = Mathf.RoundToInt(pos.x / 5);
        int y = Mathf.RoundToInt(pos.y / 5);
        i = x * 46 + y;

        return i;
    }

    /// <summary>
    /// The short delay lets the caller's loop finish before the block is destroyed.
    /// </summary>
    public IEnumerator destroyAfterWhile()
    {
        yield return new WaitForSeconds(0.01f);
        Destroy(gameObject);
    }
}
