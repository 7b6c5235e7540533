using UnityEngine;

public class IphoneX : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
        // On iPhone X the object shrinks to 90% in x and y; z stays 1.
        if (GameData.instance().isiPhoneX())
        {
            transform.localScale = new Vector3(0.9f,0.9f,1f);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
