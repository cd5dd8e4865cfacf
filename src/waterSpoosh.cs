/*
 * Activates the objects in water one per second, in array order, starting when the component
 * starts; each spoosh call runs another pass.
 */
using System.Collections;
using UnityEngine;

public class waterSpoosh : MonoBehaviour
{
    public GameObject[] water;

    private void Start()
    {
        this.spoosh();
    }

    public void spoosh()
    {
        base.StartCoroutine(this.enumWaters());
    }

    private IEnumerator enumWaters()
    {
        int i = 0;
        while (i < this.water.Length)
        {
            this.water[i].SetActive(true);
            yield return new WaitForSeconds(1f);
            i++;
        }
        yield break;
    }
}
