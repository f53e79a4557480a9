/*
 * Pages through three tutorial screens by touch, wrapping around: a new touch on the left half of
 * the screen goes back a page, and one on the right half goes forward. This object's GUITexture
 * shows the page and the "seq" object's GUITexture shows its matching marker, both set together on
 * each change.
 */
using UnityEngine;

public class tutorial_script : MonoBehaviour {
	public Texture tut_1;
	public Texture tut_2;
	public Texture tut_3;
	public Texture seq_1;
	public Texture seq_2;
	public Texture seq_3;

	// Use this for initialization
	void Start () {
		guiTexture.texture = tut_1;
		GameObject.Find ("seq").guiTexture.texture = seq_1;
		}
	
	// Update is called once per frame
	void Update () {
		Vector2 pos = new Vector2(); //положение пальца на экране;

		// Only the first touch's first frame counts, so a held finger turns just one page.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {

			pos = Input.GetTouch(0).position;
			
			if (pos.x < Screen.width / 2) { //сигнал листать страницу влево
				if (guiTexture.texture == tut_1) {
					guiTexture.texture = tut_3;
					GameObject.Find ("seq").guiTexture.texture = seq_3;}
				else if (guiTexture.texture == tut_2) {
					guiTexture.texture = tut_1;
					GameObject.Find ("seq").guiTexture.texture = seq_1;}
				else {
					guiTexture.texture = tut_2;
					GameObject.Find ("seq").guiTexture.texture = seq_2;}
			}
			else { //сигнал листать страницу вправо
				if (guiTexture.texture == tut_1) {
					guiTexture.texture = tut_2;
					GameObject.Find ("seq").guiTexture.texture = seq_2;}
				else if (guiTexture.texture == tut_2) {
					guiTexture.texture = tut_3;
					GameObject.Find ("seq").guiTexture.texture = seq_3;}
				else {
					// Any other texture, tut_3 included, wraps forward to page 1.
					guiTexture.texture = tut_1;
					GameObject.Find ("seq").guiTexture.texture = seq_1;}
			}
		}


	}

	void Main () {
	}
}
