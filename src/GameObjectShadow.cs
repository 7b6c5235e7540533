/*
 * Draws a dark copy of this object's sprite as a child at a set local offset, tinted black with
 * the given alpha. Start builds it once; calling Refresh again reuses the same child and picks up
 * a new sprite, offset or alpha.
 */
using UnityEngine;

/// <summary>
/// 规定物体的阴影位置
/// </summary>
public class GameObjectShadow : MonoBehaviour {
	public Vector3 position;
	public float alpha;
	void Start () {
		Refresh ();
	}

	GameObject shadow;

	public void Refresh(){
		// Needs a SpriteRenderer on this object to copy the sprite from.
		Sprite sp = gameObject.GetComponent<SpriteRenderer>().sprite;
		if (shadow == null) {
			shadow = new GameObject ("shadow");
		}

		shadow.transform.parent =  gameObject.transform;
		shadow.transform.localPosition = position;
		shadow.transform.localRotation = Quaternion.identity;
		if (shadow.GetComponent<SpriteRenderer> ()==null) {
			shadow.AddComponent<SpriteRenderer> ();
		}
		shadow.GetComponent<SpriteRenderer> ().sprite = sp;
		shadow.GetComponent<SpriteRenderer> ().color = new Color (0, 0, 0, alpha);
	}
}
