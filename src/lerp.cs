/*
 * Moves its object from a start point toward the scene object named "lava Hold". resetPosition
 * returns it to init, which BlockForgeHandler sets, and startSurf begins the flight after half a
 * second.
 */
using System.Collections;
using UnityEngine;

public class lerp : MonoBehaviour
{
    public Vector3 dest;

    public Vector3 init;

    private Transform destinatioTransform;

    private void Start()
    {
        this.destinatioTransform = GameObject.Find("lava Hold").transform;
    }

    public void resetPosition()
    {
        base.transform.position = this.init;
    }

    public void startSurf()
    {
        base.StartCoroutine(this.surf(base.gameObject));
    }

    private IEnumerator surf(GameObject coin)
    {
        yield return new WaitForSeconds(0.5f);
        Vector2 refvect = Vector2.zero;
        float elapsed = 0f;
        Vector3 vct = new Vector3(1f, 1f, 0f);
        while (coin.transform.position != this.destinatioTransform.position)
        {
            // The factor grows by 0.9 per second and is applied from the current position, so at
            // 0.5 s it covers 45% of the remaining gap; from about 1.11 s it reaches 1, the object
            // lands on the target and the loop ends.
            float clamped = elapsed / 10f;
            coin.transform.position = Vector3.Lerp(base.transform.position, this.destinatioTransform.position, clamped * 9f);
            elapsed += Time.deltaTime;
            yield return null;
        }
        yield break;
    }
}
