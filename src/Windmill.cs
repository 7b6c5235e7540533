/*
 * Spins the object about its local z axis. setSpeed tweens the per-frame step angle toward a
 * target with iTween, and Update adds that step to the current z rotation while it is nonzero.
 */
using UnityEngine;

public class Windmill : MonoBehaviour {

	private float angle;
	private bool isBlow;
	private float time = 1.0f;

	public void Play(){
		// After blow has run, Play does nothing, because isBlow is never cleared here.
		if (!isBlow) {
			CancelInvoke ();
			setSpeed (Random.Range (-9f, -14f));
		}
	}

	public void blow(){
		isBlow = true;
		float t = -20f + Random.Range (-10f, -15f);
		setSpeed (t);
	}

	public void calm(){
		float t = -10;
		setSpeed (t);
	}

	public void Stop(){
		CancelInvoke ();
		setSpeed (0);
	}

	void setSpeed(float t){

		iTween.ValueTo(this.gameObject, iTween.Hash("from", angle, "to", t, "onupdate", "angleValue", "onupdatetarget", this.gameObject));
	}
	public void angleValue(float v){
		angle = v;
	}

	// Update is called once per frame
	void Update () {

		if (angle != 0) {
			var euler = this.transform.localEulerAngles.z + angle;
			iTween.RotateUpdate(this.gameObject,iTween.Hash("rotation",new Vector3(0,0,euler),"islocal",true,"time",time));
		}

	}
}
