/*
 * Shows a floating "+value" label that rises, fades out and removes itself; init starts it and
 * needs pLabel already assigned.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameStrengthStarEffect : MonoBehaviour
{
    public GameObject pLabel;

    private float animDuration = 0.5f;

    // Use this for initialization
    void Start ()
    {
                
    }

    public void init(  int value )
    {
        pLabel.GetComponent<UILabel>().text = String.Format("+{0}", value );
        StartCoroutine(MoveUp());
    }
	
    IEnumerator MoveUp(){

        // The target is 50 units above the label's current local position, reached in
        // animDuration.
        Vector3 pTargetPosition = pLabel.transform.localPosition + new Vector3( 0, 50, 0);
        iTween.MoveTo(pLabel, iTween.Hash( "position", pTargetPosition, "time", this.animDuration, "islocal", true ));

        // The fade begins at 0.3 s, and the object is destroyed 0.5 s later, at 0.8 s, as the fade
        // ends.
        yield return new WaitForSeconds(0.3f);

        var fadeTween = pLabel.gameObject.AddComponent<TweenAlpha>();
        fadeTween.to = 0;
        fadeTween.duration = this.animDuration;
        fadeTween.Play(true);

        Destroy(this.gameObject, this.animDuration);
    }

        // Update is called once per frame
    void Update () {
		
    }
}
