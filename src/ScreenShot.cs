/*
 * Holds a shot flag, a frame counter starting at -1, a texture and an Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenShot : MonoBehaviour {
	public bool isShot;
	public int frame=-1;

	public Texture2D t2d;

	public Image ss;
}
