/*
 * Tracks oil and fire status effects on a block or building and applies timed fire damage.
 * fireBoombBuff ignites the object, or, when a Blues entry still has ammo or is active, fires that
 * entry instead; igniting spawns a parented particle effect and a trigger collider. OilBuff marks
 * an object that is not burning as oiled. A polling coroutine started in OnEnable checks every 0.4
 * seconds and deals at most one fireForce hit per second while the burn window lasts in test,
 * battle or battle-tutorial mode. It calls offFireBuff to put the fire out when time runs out,
 * outside those modes, or when a Blues entry can act. The isFired flag, start time and tick
 * counter are shared by the igniting call and the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class BuffHandler : MonoBehaviour {

    public bool isOiled;
    public int fireForce;
    public bool isFired;
    /// <summary>
    /// Seconds the fire lasts, counted from start; each repeat ignition overwrites it.
    /// </summary>
    public float burnTime;
    /// <summary>
    /// Time.time of the latest ignition, or of the latest re-ignition while already burning.
    /// </summary>
    private float start;
    /// <summary>
    /// Number of damage ticks dealt since start; tick n may only land once more than n seconds have
    /// passed since start.
    /// </summary>
    private int timeCouter;
    /// <summary>
    /// Last trigger collider added by OilBuff or fireBoombBuff; offFireBuff destroys the one stored
    /// here.
    /// </summary>
    private BoxCollider2D col;
    private GameObject fire;
    private BoxCollider2D collider;
    /// <summary>
    /// Set after each damage tick and cleared one second later by activeAfterSec, so two ticks
    /// never land within the same second.
    /// </summary>
    private bool fireDamaged;
    /// <summary>
    /// Candidates that are fired in place of this object burning; entries without ammo that are not
    /// active are filtered out before use.
    /// </summary>
    public List<BlockHandler> Blues;
    private IEnumerator updaterCourotine;

    private void OnEnable()
    {
        // Makes sure the filters in Updater and fireBoombBuff always have a list to work on.
        if (Blues == null)
        {
            Blues = new List<BlockHandler>();
        }

        // Stops any earlier Updater before starting a new one, so re-enabling never leaves two
        // loops polling the same flags.
        if (updaterCourotine != null)
        {
            StopCoroutine(updaterCourotine);
        }
        updaterCourotine = Updater();
        StartCoroutine(updaterCourotine);
    }
    private IEnumerator Updater()
    {
        while (true)
        {
            if (isFired)
            {

                // Drops spent entries; any remaining entry puts this fire out and is fired
                // instead.
                Blues = Blues.Where(t => t.BlueAmmo > 0 || t.b_activeBlue).ToList();
                if (Blues.Count > 0)
                {
                    timeCouter = 0;
                    offFireBuff();
                    isOiled = false;
                    transform.FindChild("Ellision").GetComponent<SpriteRenderer>().enabled = false;
                    if (Blues[0] != null)
                    {
                        Blues[0].ActiveBlue();
                    }
                    // Jumps back to the loop head without waiting; offFireBuff has already cleared
                    // isFired, so the next pass goes straight to the 0.4 s wait.
                    continue;

                }

                // Still inside the burn window. Example: start = 10 and burnTime = 3 give burning
                // until Time.time reaches 13.
                if (start + burnTime > Time.time)
                {
                    if (GameManager.Instance.testMode || GameManager.Instance.battleMode || TutorialManager.Instance.state == TutorialManager.TutorialState.teachBattling)
                    {
                        // With start = 10, tick 0 may land once Time.time passes 10, tick 1 once
                        // it passes 11, and so on, so there is roughly one hit per second.
                        if (start + timeCouter < Time.time)
                        {
                            if (fireDamaged)
                            {
                                // The previous hit is less than a second old: wait and poll again.
                                yield return new WaitForSeconds(0.4f);
                                continue;
                            }
                            // Buildings take damage through their chest health component;
                            // everything else takes it through the wood health component.
                            if (tag.Equals("building"))
                            {
                                chest_health_manager chestHealthManager = transform.GetComponent<chest_health_manager>();
                                chestHealthManager.addDamage(fireForce);
                                timeCouter += 1;
                            }
                            else
                            {
                                wood_health_manager woodHealth = transform.GetComponent<wood_health_manager>();
                                woodHealth.addDamage(0, fireForce);
                                timeCouter += 1;
                            }
                            fireDamaged = true;
                            StartCoroutine(activeAfterSec());
                        }



                    }
                    else
                    {
                        // Outside the modes where fire deals damage, the fire is put out at once.
                        timeCouter = 0;
                        offFireBuff();
                        isOiled = false;
                        transform.FindChild("Ellision").GetComponent<SpriteRenderer>().enabled = false;
                    }

                }
                else
                {
                    // The burn window has run out, so the fire is put out.
                    timeCouter = 0;
                    offFireBuff();
                    isOiled = false;
                    transform.FindChild("Ellision").GetComponent<SpriteRenderer>().enabled = false;
                }


                // Oil is used up on every burning pass, whichever branch ran.
                isOiled = false;
                transform.FindChild("Ellision").GetComponent<SpriteRenderer>().enabled = false;
            }
            
            yield return new WaitForSeconds(0.4f);
        }
    }

    /// <summary>
    /// Oiling only works on an object that is not burning; it shows the Ellision sprite and adds a
    /// trigger collider slightly larger than the object's unit box.
    /// </summary>
    public void OilBuff()
    {
        if (!isFired)
        {
            isOiled = true;
            Camera.main.GetComponent<soundHandler>().runEffect("oilSplash");
            SpriteRenderer ell = transform.FindChild("Ellision").GetComponent<SpriteRenderer>();
            ell.enabled = true;
            col = gameObject.AddComponent<BoxCollider2D>();
            col.isTrigger = true;
            col.offset = new Vector2(0, 0);
            col.size = new Vector2(1.01f, 1.01f);
        }
    }

    public void fireBoombBuff(int force, float firetime)
    {
        // Also drops entries whose GameObject has been destroyed; if any entry is left, it is
        // fired and this object does not catch fire.
        Blues = Blues.Where(t => (t.BlueAmmo > 0 || t.b_activeBlue)&&t.gameObject!=null).ToList();
        if (Blues.Count>0)
        {
            if (Blues[0].gameObject != null)
            {
                Blues[0].ActiveBlue();
            }
            
            return;
        }

        // Duration and force are stored before the isFired check, so a repeat hit on a burning
        // object also updates them.
        burnTime = firetime;
        fireForce = force;

        if (!isFired)
        {
            isFired = true;
            fireDamaged = false;

            isOiled = false;
            transform.FindChild("Ellision").GetComponent<SpriteRenderer>().enabled = false;
            // The spawned effect is renamed "FireBuff" so that offFireBuff can find it as a child
            // of this object and destroy it.
            fire = Instantiate(tag.Equals("building")? Resources.Load("FireBuffBuilding") : Resources.Load("FireBuff"), transform.position, transform.rotation) as GameObject;
            fire.name = "FireBuff";
            var p = fire.GetComponent<ParticleSystem>();
            ParticleSystem.EmissionModule em = p.emission;
            // Emission scales with width, 1.5 particles per unit of x scale; buildings and magic
            // blocks override this with a fixed 40.
            em.rate = (float)transform.localScale.x * 1.5f;
            ParticleSystem.ShapeModule shape = p.shape;
            if (tag.Equals("building"))
            {
                shape.box = new Vector3(25, 25,1);
                em.rate = 40f;
                // Lifts the building's fire effect 9.8 units above the building's own position.
                fire.transform.Translate(new Vector3(0 ,9.8f ,0));
            }
            else if (tag.Equals("magicBlock"))
            {
                em.rate = 40f;
                shape.box = new Vector3(12.5f, 12.5f);
            }
            else
            {
                shape.box = new Vector3(transform.localScale.x, transform.localScale.y,1);
            }

            
           
          
            fire.transform.parent = this.transform;
            start = Time.time;
            col = gameObject.AddComponent<BoxCollider2D>();
            col.isTrigger = true;
            col.offset = new Vector2(0, 0);
            col.size = new Vector2(1.01f, 1.01f);
        }
        else
        {
            // Already burning: restarting the clock and tick counter gives a full new burn window,
            // and the next tick can land at once.
            timeCouter = 0;
            start = Time.time;

        }


    }
    /// <summary>
    /// Ends burning by clearing the flag and destroying the FireBuff child effect and the collider
    /// stored in col.
    /// </summary>
    private void offFireBuff()
    {

        isFired = false;
        Destroy(transform.Find("FireBuff").gameObject);
        Destroy(col);
    }
    private IEnumerator activeAfterSec()
    {
        yield return new WaitForSeconds(1);
        fireDamaged = false;
    }

}
