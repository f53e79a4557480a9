using UnityEngine;

public class soundOnOffScript : MonoBehaviour {
	public Texture music_on_tex;
	public Texture music_off_tex;
	/// <summary>
	/// Static, so every instance and later scenes share it; 1 means sound on, any other value means
	/// off.
	/// </summary>
	public static int soundStatus = 1;
	
	// Use this for initialization
	void Start () {
		// Sets the icon from the shared state, so it matches when a scene reloads.
		if (soundStatus == 1)
			GameObject.Find ("music_on").guiTexture.texture = music_on_tex;
		else
			GameObject.Find ("music_on").guiTexture.texture = music_off_tex;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown () {
		if (soundStatus == 1) {
			GameObject.Find ("music_on").guiTexture.texture = music_off_tex; //включили кнопку нужной картинкой
			// Mutes every audio source at once through the listener.
			AudioListener.volume = 0;	//выключили звук (пока что для всех источников разом)
			soundStatus = 2;
		}
		else {
			GameObject.Find ("music_on").guiTexture.texture = music_on_tex; //выключили кнопку нужной картинкой
			AudioListener.volume = 1;	//включили звук (пока что для всех источников разом)
			soundStatus = 1;
		}
		
	}

	void Main () {
	}
}
