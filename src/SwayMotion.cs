/*
 * Rocks the object about z with DOTween. On enable it starts tilted 5 degrees, then alternates
 * linear 10-degree relative rotations of 2 seconds each, with each tween's completion starting the
 * other, until disabling kills its tweens.
 */
using UnityEngine;
using DG.Tweening;

public class SwayMotion : MonoBehaviour
{
    DG.Tweening.Tweener t;
	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnEnable()
    {
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 5));
        SwayClockwise();

    }

    void SwayClockwise()
    {
        t = gameObject.transform.DORotate(new Vector3(0, 0, -10), 2, DG.Tweening.RotateMode.LocalAxisAdd).OnComplete(SwayAnticlockwise).SetEase(DG.Tweening.Ease.Linear);
    }
    void SwayAnticlockwise()
    {
        t = gameObject.transform.DORotate(new Vector3(0, 0, 10), 2, DG.Tweening.RotateMode.LocalAxisAdd).OnComplete(SwayClockwise).SetEase(DG.Tweening.Ease.Linear);
    }

    void OnDisable()
    {
        transform.DOKill();
    }
}
