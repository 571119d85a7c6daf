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
        // This is the same Transform as the one being moved, not a snapshot, so each step lerps
        // from the current pose and the motion eases out.
        Transform start = transform;
        // Steps every 0.02 s; the fraction i*0.02 only goes from 0 to 1 when time is 1.
        int t = (int)(time / 0.02f);

        for (int i = 0; i < t; i++)
        {
            transform.position = Vector3.Lerp(start.position, target.position, i * 0.02f);
            transform.rotation = Quaternion.Lerp(start.rotation, target.rotation, i * 0.02f);
            yield return new WaitForSeconds(0.02f);
        }
    }
}
