using UnityEngine;

public class AnimationDestroy : MonoBehaviour {

	// Use this for initialization
    private void Start()
    {
	}
	
	// Update is called once per frame
    private void Update()
    {
	
	}


    /// <summary>
    /// Public so it can be called at the end of an animation; it destroys the whole GameObject, not
    /// only this component.
    /// </summary>
    public void Destroy()
    {
        Destroy(gameObject);
    }
}
