/*
 * Pops an object in each time it is enabled: it grows from zero to full scale over one second,
 * stays, and shrinks back to zero starting eight seconds after enabling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScaleObject : MonoBehaviour {
    void OnEnable() {
        transform.localScale = Vector3.zero;
        StartCoroutine(ShowThenHide());
    }

    IEnumerator ShowThenHide() {
        StartCoroutine(ScaleCrt(1));
        // The grow runs as its own coroutine, so this wait starts alongside it and the object sits
        // at full size for about seven seconds.
        yield return new WaitForSeconds(8f);
        StartCoroutine(ScaleCrt(-1));
    }

    IEnumerator ScaleCrt(int startVal) {
        float duration = 1;
        float cur = 0f;

        if (startVal != 1) {
            while (cur < duration) {
                float val = 1 - cur / duration;
                transform.localScale = new Vector3(val, val, val);
                yield return null;
                cur += Time.deltaTime;
            }
        }
        else {
            while (cur < duration) {
                float val = cur / duration;
                transform.localScale = new Vector3(val, val, val);
                yield return null;
                cur += Time.deltaTime;
            }
        }
        // Snaps to the exact end scale, since the loop stops at whatever fraction the last frame
        // reached.
        transform.localScale = startVal == 1 ? new Vector3(1, 1, 1) : Vector3.zero;

    }
}
