using UnityEngine;
using System.Collections;

public class Moveing : MonoBehaviour {

    public Transform target;

    public float time;

    void Start () {

    }
    
    public void Activate () {

        StartCoroutine("InnerMove");
    }

    IEnumerator InnerMove()
    {
        // Each step lerps from the current pose, so the motion eases out.
        // Steps every 0.02 s for time seconds; the fraction reaches 1 on the last step, so the
        // object lands on the target.
        int t = (int)(time / 0.02f);

        for (int i = 0; i < t; i++)
        {
            transform.position = Vector3.Lerp(transform.position, target.position, (i + 1f) / t);
            transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, (i + 1f) / t);
            yield return new WaitForSeconds(0.02f);
        }
    }
}
