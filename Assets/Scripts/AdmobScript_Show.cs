using UnityEngine;

/// <summary>
/// Shows the banner once at scene start and never hides it; a later scene must do that.
/// </summary>
public class AdmobScript_Show : MonoBehaviour {
	// Use this for initialization
	void Start () {
		AdMobPlugin.ShowBannerView();	
	}

}
