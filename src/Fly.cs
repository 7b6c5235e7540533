/*
 * Moves a coloured sprite toward a target in two phases. After SetPosition it curls along a random
 * heading; StartHoming, invoked 0.4–1.5 s later, switches Update to steering at the target. On
 * arrival it destroys itself and asks the StageSet on EV_Stage to show the tip for its id.
 */
using UnityEngine;

public class Fly : MonoBehaviour {

    private Vector3 target = Vector3.zero;
    private bool hasTarget;
    private string id_index;
    private bool isHoming;
    private float tsp;
    private float tan;
    private float tan_0;
    private float angle;
    private float speed;
    
    public void SetPosition ( Vector3 p, string i )
    {
        id_index = i;
        target = p;
        hasTarget = true;
        angle = 210 + Random.Range ( 0, 40 );
        speed = 0.25f + Random.Range(0,10)/100f;
        tan_0 = 0;
        tan = Random.Range ( 50, 150 ) / 10f;
        tsp = Random.Range ( 20, 50 ) / 1000f + 0.06f;

        EqualVisual e = GameObject.Find("EV_Stage").GetComponentInChildren < EqualVisual>();
        // The target's z is used not as depth but as an index into the EqualVisual colour list,
        // truncated by the int cast.
        GetComponent<SpriteRenderer > ().color = e.Color [(int)p.z];
        

        isHoming = false;
        Invoke ( "StartHoming", Random.Range ( 0.4f, 1.5f ) );
    }

    private void StartHoming ()
    {
        isHoming = true;
    }

	// Update is called once per frame
	private void Update ()
    {
        // Flies only once SetPosition has given a target, wherever it lies (the origin too).
        if ( hasTarget ) {
            if ( isHoming ) {
                float tarangle = Mathf.Atan2 (target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg;
                float v = Vector2.Distance(new Vector2(transform.position.x, transform.position.y), new Vector2(target.x, target.y));
                // Each frame the heading closes 10% of the angle gap, or 45% within 1.5 units, so
                // the turn tightens near the end.
                float v_t = Mathf.DeltaAngle(angle, tarangle);
                angle += v_t * 0.1f;
                if (v < 1.5f)
                    angle += v_t * 0.35f;

                // Speed is distance × 0.01 clamped to 0.15–0.2; at 5 units away that gives 0.05,
                // which is raised to 0.15.
                speed = Mathf.Min(Mathf.Max(v * 0.01f,0.15f),0.2f);
                // Snapping once the target is within one step keeps the sprite from overshooting
                // it.
                if (v <= speed) {
                    transform.position = target;
                    hasTarget = false;
                    Destroy ( gameObject );
                    GameObject.Find ( "EV_Stage" ).GetComponent<StageSet> ().ShowTips ( id_index );
                }
            } else {
                // Before StartHoming fires, the petal curves: the turn rate eases toward tan and speed eases
                // toward 0.05.
                tan_0 += ( tan - tan_0 ) * 0.03f;
                angle += tan_0 * -1f;
                speed +=  ( 0.05f - speed ) * tsp;
            }
            transform.position += new Vector3 ( Mathf.Cos ( angle * Mathf.Deg2Rad ) * speed,Mathf.Sin(angle * Mathf.Deg2Rad) * speed, 0f );
        }
    }
}
