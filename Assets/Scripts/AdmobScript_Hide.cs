using UnityEngine;

/// <summary>
/// Hides the banner once, when this component's scene starts, and never shows it again itself.
/// </summary>
public class AdmobScript_Hide : MonoBehaviour {
	// Use this for initialization
	void Start () {
		AdMobPlugin.HideBannerView();
	}
}
