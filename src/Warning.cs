/*
 * Shows the landscape or portrait notice that matches the screen's shape at Start, then
 * deactivates its own GameObject after 2.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Warning : MonoBehaviour
{
    public GameObject warningLand;
    public GameObject warningPort;
    public Text ruanzhu_text;
    public Text gongsi_text;

    void Start()
    {
        // A square screen counts as portrait, since the test is strictly greater.
        if (Screen.width > Screen.height)
        {
            warningLand.SetActive(true);
            warningPort.SetActive(false);
        }
        else
        {
            warningLand.SetActive(false);
            warningPort.SetActive(true);
        }
        StartCoroutine(delayHide());
    }

    void Update()
    {

    }

    IEnumerator delayHide()
    {
        yield return new WaitForSeconds(2.5f);
        gameObject.SetActive(false);
    }
}
