/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class QuickItemsWidget : MonoBehaviour {
	
	void Start () {
	}

	void Update () {
	}
}
