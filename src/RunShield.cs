/*
 * Plays a shield effect on this object. startShield plays the blast and shows the shields 0.2 s
 * later. finishShield plays the blast again, fades each shield animator and stops its first
 * child's particles, then after one second hides the shields and destroys this game object.
 */
using System;
using System.Collections;
using UnityEngine;

public class RunShield : MonoBehaviour
{
    public GameObject shields;

    public ParticleSystem Blast;

    public Animator[] ShieldsAnimators;

    public void startShield()
    {
        base.StartCoroutine(this.start());
    }

    public void finishShield()
    {
        this.Blast.Play();
        for (int i = 0; i < this.ShieldsAnimators.Length; i++)
        {
            this.ShieldsAnimators[i].SetTrigger("fade");
            // Each shield animator's first child is expected to carry a ParticleSystem.
            this.ShieldsAnimators[i].transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
        }
        base.StartCoroutine(this.finishGradually());
    }

    private IEnumerator finishGradually()
    {
        yield return new WaitForSeconds(1f);
        this.shields.SetActive(false);
        UnityEngine.Object.Destroy(base.gameObject);
        yield break;
    }

    private IEnumerator start()
    {
        this.Blast.Play();
        yield return new WaitForSeconds(0.2f);
        this.shields.SetActive(true);
        yield break;
    }
}
