/*
 * Defines a component whose Awake and Start do nothing.
 */
using UnityEngine;

public class Ads_iOSViewSeting : MonoBehaviour {

	void Awake () {
	}

	void Start () {
	}
}
