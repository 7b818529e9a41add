/*
 * Shows only on the first play: a saved flag destroys it on later runs, otherwise the flag is set,
 * and once enabled it removes itself after four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    private void Awake()
    {
        if(PlayerPrefs.GetInt("FirstTimePlay") >= 1) {
            Destroy(this.gameObject);
        } else {
            PlayerPrefs.SetInt("FirstTimePlay", 1);
        }
    }

    private void OnEnable() {
        StartCoroutine(End());
    }

    private IEnumerator End() {
        yield return new WaitForSeconds(4f);
        Destroy(gameObject);
    }
}
