/*
 * Tracks hit points for a block or building, takes damage from colliding Damager objects or direct
 * addDamage calls, and destroys, moves or marks the object as damaged when health reaches zero.
 * resetHealth builds the health bar on its first call, and addDamage and Update then write to that
 * bar. Any registered Yellow can cancel a hit outright. Registered Healers are activated at most
 * once per three-second window through a shared cooldown flag. Outside test mode, each hit
 * refreshes the battle UI and the percentage label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class chest_health_manager : MonoBehaviour
{
    public GameManager gm;

    /// <summary>
    /// Starts at -1 until resetHealth replaces both health and the 200000 maxHealth default.
    /// </summary>
    public float health = -1f;
    public float maxHealth = 200000f;
    public GameObject explosion;

    /// <summary>
    /// True for buildings, which report zero health through BuildingHandler.setDamage and show no
    /// percentage label; false for blocks, which are destroyed or moved away at zero.
    /// </summary>
    public bool Building;

    /// <summary>
    /// When set, Start skips the label and OnCollisionEnter2D ignores every collision.
    /// </summary>
    public bool closed;

    private GameObject particle;

    public GameObject healthBar;

    public bool HealerEffect;

    public List<BlockHandler> Healers;
    public List<BlockHandler> Yellows;
    public List<BlockHandler> Browns;

    public List<float> BrownsShield;

    private bool healCoolDown;
    private bool yellowCoolDown;

    private bool hasShield;

    void Awake()
    {
        // Awake replaces all four lists with empty ones, so entries have to be added after Awake
        // runs.
        Healers = new List<BlockHandler>();
        Yellows = new List<BlockHandler>();
        Browns = new List<BlockHandler>();
        BrownsShield = new List<float>();
    }

    /// <summary>
    /// Sets current and max health to the same value and fills the bar; the int argument is stored
    /// as float.
    /// </summary>
    public void resetHealth(int heal)
    {
        if (healthBar == null)
        {
            makeHealthBar();
            makeShieldBar();
        }
        maxHealth = heal;
        health = heal;
        healthBar.GetComponent<barHandler>().setMax(maxHealth, true);
        // Matches the addDamage bar formula: at full health, maxHealth - health + 1 equals 1.
        healthBar.GetComponent<barHandler>().now = 1;
    }

    public void playParticle(bool isDestroy)
    {
        if (isDestroy)
        {
            // Only the destroy case does anything: it spawns the DestructBuilding prefab and hands
            // it this transform.
            var d = Instantiate(Resources.Load("DestructBuilding"), Vector3.zero, Quaternion.identity) as GameObject;
            d.transform.localPosition = new Vector3(0, 0, 0);
            d.GetComponent<BuildingDestruction>().destructBuilding(transform);
        }
    }

    // Use this for initialization
    private void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        if (closed) return;
        if (!Building)
        {
            // Child 0 must hold the tk2dTextMesh label.
            transform.GetChild(0).gameObject.GetComponent<tk2dTextMesh>().text = 100 + "%";
        }
    }

    private void makeHealthBar()
    {
        // The Bar prefab is parented at this object's local origin and stays hidden until Update
        // sees battle or test mode.
        healthBar = Instantiate(Resources.Load("Bar"), Vector3.zero, Quaternion.identity) as GameObject;
        healthBar.transform.SetParent(gameObject.transform);
        healthBar.transform.localPosition = new Vector3(0, 0, 0);
        healthBar.SetActive(false);
    }

    private void makeShieldBar()
    {
    }

    public void updateNumber()
    {
        if (!Building)
        {
            // The label is health / 100 truncated, so 7550 health shows 75% whatever maxHealth is.
            transform.GetChild(0).gameObject.GetComponent<tk2dTextMesh>().text = (int)(health / 100f) + "%";
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (closed) return;

        float tempDamage;
        var damager = collision.gameObject.GetComponent<Damager>();
        if (damager == null) return;

        // Velocity-related damagers scale with squared relative speed: damage 2 at speed 3 deals 2
        // * 9 = 18.
        if (damager.colideVelocityRelated)
        {
           tempDamage = damager.damage * collision.relativeVelocity.sqrMagnitude;
        }
        else
        {
            tempDamage = damager.damage;
        }

        addDamage(tempDamage);
    }

    /// <summary>
    /// The Yellow check runs before healing and the health change, so an absorbed hit neither
    /// triggers healers nor lowers health.
    /// </summary>
    public void addDamage(float damage)
    {

        if (Yellows.Count > 0)
        {
            // The first Yellow whose CheckYellow returns true cancels the whole hit, and the rest
            // are not checked.
            for (int i = 0; i < Yellows.Count; i++)
            {
                if (Yellows[i].CheckYellow())
                    return;
            }
        }

        if (Healers.Count > 0)
        {
            triggerHeal();
        }

        health = health - damage;

        // Bar value is damage taken plus one, computed before clamping: with maxHealth 100 and
        // health dropping to -20, now becomes 100 + 20 + 1 = 121.
        healthBar.GetComponent<barHandler>().now = Mathf.Abs(maxHealth - health + 1);

        if (Building && !GameManager.Instance.testMode)
        {
            BattleManager.Instance.refreshBuildingsDamage();
            BattleManager.Instance.updateBattleUI();
        }

        // Clamped so the label and later checks never see negative health.
        if (health < 0)
        {
            health = 0;
        }

        if (health <= 0)
        {
            if (Building)
            {
                GetComponent<BuildingHandler>().setDamage(false);
                if (!GameManager.Instance.testMode)
                {
                    BattleManager.Instance.refreshBuildingsDamage();
                }
            }
            else
            {
                // magicBlock objects are parked far away instead of destroyed, so the explosion
                // spawns at the parked position.
                if (gameObject.tag.Equals("magicBlock"))
                {
                    transform.position = new Vector3(1000, -10000, 1000);
                }
                else
                {
                    // Destroy takes effect after the current frame, so transform is still readable
                    // below.
                    Destroy(gameObject);
                }
                Instantiate(explosion, transform.position, transform.rotation);
            }
            // Excludes objects just parked at x 1000, so they play no explosion sound.
            if (transform.position.x < 1000)
                Camera.main.GetComponent<soundHandler>().runEffect("explosion");
        }

        if (Building)
        {
            playParticle(false);
        }

        if (!GameManager.Instance.testMode)
        {
            BattleManager.Instance.refreshBuildingsDamage();
            updateNumber();
            if (!GameManager.Instance.towerEditingMode)
            {
                BattleManager.Instance.updateBattleUI();
            }
        }
    }

    /// <summary>
    /// Unlike the immediate overload, healers fire before the Yellow check, so they activate even
    /// when a Yellow absorbs the hit.
    /// </summary>
    public void addDamage(float timeToActive, float damage)
    {
        if (Healers.Count > 0)
        {
            triggerHeal();
        }

        if (Yellows.Count > 0)
        {
            for (int i = 0; i < Yellows.Count; i++)
            {
                if (Yellows[i].CheckYellow())
                    return;
            }
        }
        StartCoroutine(addDamageAfterDelay(timeToActive, damage));
    }

    /// <summary>
    /// Each call runs its own coroutine, so several pending hits each subtract after their own
    /// delay. At zero health, non-building objects are always destroyed here, with no magicBlock
    /// case and no sound.
    /// </summary>
    public IEnumerator addDamageAfterDelay(float timeToActive, float damage)
    {
        yield return new WaitForSeconds(timeToActive);

        health = health - damage;

        healthBar.GetComponent<barHandler>().now = Mathf.Abs(maxHealth - health + 1);

        if (health < 0)
        {
            health = 0;
        }

        if (health <= 0)
        {
            if (Building)
            {
                this.GetComponent<BuildingHandler>().setDamage(false);
                if (!GameManager.Instance.testMode)
                {
                    BattleManager.Instance.refreshBuildingsDamage();
                }
            }
            else
            {
                Destroy(this.gameObject);
                Instantiate(explosion, this.transform.position, this.transform.rotation);
            }
        }
        if (Building && particle != null)
        {
            particle.transform.position = this.transform.position;
            StartCoroutine(DisableEmission());
        }

        if (!GameManager.Instance.testMode)
        {
            BattleManager.Instance.refreshBuildingsDamage();
            updateNumber();
            if (!GameManager.Instance.towerEditingMode)
            {
                BattleManager.Instance.updateBattleUI();
            }
        }
    }

    private IEnumerator DisableEmission()
    {
        yield return new WaitForSeconds(0.6f);
    }

    private void Update()
    {
        // Nothing runs until a bar exists.
        if (healthBar == null) return;

        // Shows the bar only while battleMode or testMode is on and hides it otherwise, rechecked
        // every frame.
        if (!healthBar.activeInHierarchy)
        {
            if (GameManager.Instance.battleMode || GameManager.Instance.testMode)
            {
                healthBar.SetActive(true);
            }
        }

        if (healthBar.activeInHierarchy)
        {
            if (!GameManager.Instance.battleMode && !GameManager.Instance.testMode)
            {
                healthBar.SetActive(false);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Fire spreads in either direction on contact: an oiled side ignites with the burning
        // side's fireForce and burnTime. Both objects need a BuffHandler.
        if (other.name.Contains("Plunk"))
        {
            var PlunkBuf = other.GetComponent<BuffHandler>();
            var MyBuf = this.transform.GetComponent<BuffHandler>();
            if (PlunkBuf.isOiled && MyBuf.isFired)
            {
                PlunkBuf.fireBoombBuff(MyBuf.fireForce, MyBuf.burnTime);
            }

            if (PlunkBuf.isFired && MyBuf.isOiled)
            {
                MyBuf.fireBoombBuff(PlunkBuf.fireForce, PlunkBuf.burnTime);
            }
        }
    }

    #region heal

    private void triggerHeal()
    {
        if (!healCoolDown)
        {
            // The flag is set before the healers run, and _healCoolDown clears it three seconds
            // later.
            healCoolDown = true;
            StartCoroutine(_healCoolDown());
            for (int i = 0; i < Healers.Count; i++)
            {
                Healers[i].ActiveHealing();
            }
        }
    }

    private IEnumerator _healCoolDown()
    {
        yield return new WaitForSeconds(3f);
        healCoolDown = false;
    }
    #endregion

    #region Shield
    public bool CanAddShield()
    {
        // Returns false once AddShield has set the flag.
        return !hasShield;
    }

    public void AddShield()
    {
        hasShield = true;
    }

    public void DeleteShield()
    {

    }

    #endregion
}
