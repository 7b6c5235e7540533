/*
 * Slides this arrow over 0.25s to a given button's local height, then shakes its scale.
 */
using UnityEngine;

public class LanguageArrow : MonoBehaviour {

    public void setTarget(GameObject btn)
    {
        iTween.MoveTo(gameObject, iTween.Hash("y", btn.transform.localPosition.y, "time", 0.25f, "islocal", true));
        iTween.ShakeScale(gameObject, iTween.Hash("amount", new Vector3(0.2f,0.2f, 0), "time", 0.5f));
    }

}
