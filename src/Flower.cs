/*
 * Flattens the object onto z = 0 at start; fall sends it along a three-point iTween path, downward
 * and to the right, while shrinking it to nothing over the same two seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Flower : MonoBehaviour {
    void Start () {
        transform.position = new Vector3 ( transform.position.x, transform.position.y, 0 );
    }

    void fall () {
        List<Vector3> list = new List<Vector3> ();
        list.Add ( gameObject.transform.position );
        // The first hop moves 0–1.5 units right and 1–4 units down.
        Vector3 next = gameObject.transform.position + new Vector3(Random.value * 1.5f, -1 + -Random.value * 3, 0);
        list.Add (next);
        list.Add (next + new Vector3(2 + Random.value * 2f, -1 + -Random.value * 4,0));


        iTween.MoveTo ( gameObject, iTween.Hash ( "path", list.ToArray (), "time", 2f, "easetype", iTween.EaseType.easeOutQuad, "movetopath", true ) );
        iTween.ScaleTo (gameObject, iTween.Hash("scale", Vector3.zero, "time",2f) );
    }
}
