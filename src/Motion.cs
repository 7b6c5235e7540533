/*
 * Makes an object bob up and down with iTween and, on every second bob cycle, spawns a circle
 * sprite at the stored position. The circle grows and fades, then is destroyed. SetNewPos moves
 * the object while bobbing is paused, and DestorySelf removes the object one second later.
 */
using UnityEngine;

public class Motion : MonoBehaviour {
	public Sprite circle;

	/// <summary>
	/// Center that circles spawn at; SetNewPos updates it, so circles appear at the destination.
	/// </summary>
	private Vector2 p;
	private int i;
	public void DestorySelf()
	{
		Invoke ("destroyNow", 1);
	}
	void destroyNow()
	{
		iTween.Stop (gameObject);
		Destroy (gameObject);
	}
	public void SetNewPos(Vector2 pos)
	{
		p = pos;
		// Bobbing is paused during the 0.5 second move; resumeMotion resumes it when the move completes.
		iTween.Pause (gameObject);
		iTween.MoveTo (gameObject, iTween.Hash ("x", pos.x,"y", pos.y,
			"time",0.5f,"oncomplete","resumeMotion","oncompletetarget",gameObject));
	}
	void resumeMotion()
	{
		iTween.Resume (gameObject);
	}
	public void SetStartPos(Vector2 pos)
	{
		p = pos;
		transform.localPosition = pos;
		motion ();
	}
	void motion()
	{
		// Ping-pong loop of 0.3 units downward and back, one second each way.
		iTween.MoveAdd (gameObject, iTween.Hash ("amount", new Vector3 (0, -0.3f, 0),
			"looptype", iTween.LoopType.pingPong, "time", 1f,"oncomplete","circ","oncompletetarget",gameObject));
	}
	void circ()
	{
		i++;
		// Only even counts spawn a circle, so every other completion is skipped.
		if (i % 2 == 1) {
			return;
		}
		GameObject cir = new GameObject ();
		cir.AddComponent<SpriteRenderer>().sprite= circle;
		cir.transform.parent = transform.parent;
		cir.transform.localPosition = (Vector3)p;

		iTween.ScaleTo (cir, iTween.Hash ("scale", new Vector3 (2, 2),
			"oncomplete","destorycirc","oncompletetarget",gameObject,"oncompleteparams",cir));
		iTween.FadeTo (cir, iTween.Hash ("alpha", 0f));
	}
	void destorycirc(GameObject cir)
	{
		Destroy (cir);
	}
}
