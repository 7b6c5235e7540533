/*
 * Makes three arrow images pulse by fading them to transparent white and back, with staggered
 * starts so the pulse runs along the row.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ArrowMotion : MonoBehaviour {
    public Image arrow0,arrow1,arrow2;
    public bool isX;
	// Use this for initialization
	void Start () {
        Color c = Color.white;
        c.a = 0;
        // isX picks the delays: 0, 0.3 and 0.6s, or else 0.3, 0.6 and 1s. Each arrow runs 1000
        // one-second yoyo loops.
        if (isX)
        {
            arrow0.DOColor(c,1.0f).SetLoops(1000, LoopType.Yoyo);
            arrow1.DOColor(c,1.0f).SetLoops(1000, LoopType.Yoyo).SetDelay(0.3f);
            arrow2.DOColor(c,1.0f).SetLoops(1000, LoopType.Yoyo).SetDelay(0.6f);
        }
        else
        {
            arrow0.DOColor(c, 1.0f).SetLoops(1000, LoopType.Yoyo).SetDelay(0.3f);
            arrow1.DOColor(c,1.0f).SetLoops(1000, LoopType.Yoyo).SetDelay(0.6f);
            arrow2.DOColor(c,1.0f).SetLoops(1000, LoopType.Yoyo).SetDelay(1f);
        }



    }
}
