/*
 * Frees memory with a garbage collection and an unused-asset unload, then loads the "Main" scene
 * asynchronously from a coroutine.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

	AsyncOperation async;

	void Awake()
	{

	}

	// Use this for initialization
	void Start () {

		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		StartCoroutine(loadLevel());

	}

	IEnumerator loadLevel(){
        async = Application.LoadLevelAsync("Main");
        yield return async;
	}
}
