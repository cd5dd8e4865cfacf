using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Health of a plank or magic block. Brown and purple shields (BrownsShield, summed in nowShield)
/// take damage before health, an active yellow block absorbs a hit whole, and a hit sets off the
/// green healers. At zero health the piece explodes and is destroyed.
/// </summary>
public class wood_health_manager : MonoBehaviour
{
    public float health = 10000f;
    public float healthMax;
    public float nowShield;
    public float maxShield;
    public int materialIndex;
    public bool isEnemy;
    public GameObject explosion;

    /// <summary>
    /// Sprites from undamaged to nearly destroyed; the plank shows the one for its health left.
    /// </summary>
    public Sprite[] damageSprites;

    public List<BlockHandler> Healers = new List<BlockHandler>();
    public List<BlockHandler> Yellows = new List<BlockHandler>();
    public List<BlockHandler> Browns = new List<BlockHandler>();
    public List<float> BrownsShield = new List<float>();

    private bool healCoolDown;

    void Start()
    {
        // The level managers and BlockHandler set health before this runs, so full health is
        // known here.
        healthMax = health;
    }

    void Update()
    {
        // Checked every frame, since some weapons set health to 0 directly.
        if (health <= 0)
        {
            if (explosion != null)
            {
                Instantiate(explosion, transform.position, transform.rotation);
            }
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        var damager = collision.gameObject.GetComponent<Damager>();
        if (damager == null) return;

        // Velocity-related damagers scale with the squared impact speed, as for buildings.
        float tempDamage = damager.damage;
        if (damager.colideVelocityRelated)
        {
            tempDamage = damager.damage * collision.relativeVelocity.sqrMagnitude;
        }
        addDamage(0, tempDamage);
    }

    /// <summary>
    /// Damage lands after timeToActive seconds; yellow and heal checks run at once.
    /// </summary>
    public void addDamage(float timeToActive, float damage)
    {
        for (int i = 0; i < Yellows.Count; i++)
        {
            if (Yellows[i] != null && Yellows[i].CheckYellow())
                return;
        }

        if (Healers.Count > 0)
        {
            triggerHeal();
        }

        if (timeToActive > 0)
        {
            StartCoroutine(addDamageAfterDelay(timeToActive, damage));
        }
        else
        {
            takeDamage(damage);
        }
    }

    private IEnumerator addDamageAfterDelay(float timeToActive, float damage)
    {
        yield return new WaitForSeconds(timeToActive);
        takeDamage(damage);
    }

    private void takeDamage(float damage)
    {
        // Each shield gives up what it still holds, in the order the blocks came; what is left
        // goes to health.
        for (int i = 0; i < BrownsShield.Count && damage > 0; i++)
        {
            float taken = Mathf.Min(BrownsShield[i], damage);
            BrownsShield[i] -= taken;
            nowShield -= taken;
            damage -= taken;
        }
        health -= damage;
        if (health < 0)
        {
            health = 0;
        }
        checkSpriteForDamage();
    }

    public void checkSpriteForDamage()
    {
        if (damageSprites == null || damageSprites.Length == 0 || healthMax <= 0) return;
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr == null) return;
        int index = (int)((1 - health / healthMax) * damageSprites.Length);
        sr.sprite = damageSprites[Mathf.Clamp(index, 0, damageSprites.Length - 1)];
    }

    private void triggerHeal()
    {
        // Healers fire at most once per 3 seconds however many hits arrive.
        if (!healCoolDown)
        {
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
}
