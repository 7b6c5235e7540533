/*
 * Pulses three dots by setting each scale to the cosine of a phase advancing 2 radians per second,
 * each dot lagging 0.5 radians behind.
 */
using UnityEngine;

public class LoadingDotMotion : MonoBehaviour 
{
	public GameObject dot0,dot1,dot2;
	private float t = 0;
	void Update ()
	{
		if (this.gameObject.activeSelf == true)
		{
			t = t + (Time.deltaTime * 2);
			float size = Mathf.Cos (t); 
			dot0.transform.localScale = new Vector3 (size, size, 1);
			size = Mathf.Cos (t + 0.5f); 
			dot1.transform.localScale = new Vector3 (size, size, 1);
			size = Mathf.Cos (t + 1.0f); 
			dot2.transform.localScale = new Vector3 (size, size, 1);		
		}
	}
}
