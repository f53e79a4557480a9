/*
 * Clicking this object's collider hides the title texts and logos, shows the best score and level
 * panel with its arrows and back button, then spawns the polygon and plays the button sound. Each
 * named object must exist in the scene, or Find returns null and the click throws.
 */
using System;
using UnityEngine;

[Serializable]
public class StartGame : MonoBehaviour
{
	public GameObject polygon;
	public GameObject buttonSound;
	
	public virtual void  OnMouseDown()
	{
        GameObject.Find("1_Score").guiText.enabled = false;
        GameObject.Find("3_Settings").guiText.enabled = false;
        GameObject.Find("logo").guiTexture.enabled = false;
        GameObject.Find("logo_2").guiTexture.enabled = false;
        GameObject.Find("Click").guiText.enabled = false;
        GameObject.Find("menu_arrow_left").guiText.enabled = true;
        GameObject.Find("menu_arrow_right").guiText.enabled = true;
        GameObject.Find("BestScore").guiText.enabled = true;
        GameObject.Find("BestScore_int").guiText.enabled = true;
        GameObject.Find("BestLevel").guiText.enabled = true;
        GameObject.Find("BestLevel_int").guiText.enabled = true;
        GameObject.Find("BestLevel_add").guiText.enabled = true;
        GameObject.Find("menu_text").guiTexture.enabled = true;
        GameObject.Find("btn_Back").guiText.enabled = true;

        // Each click creates a new copy at the world origin with no rotation.
        Instantiate(polygon, new Vector2(0, 0), Quaternion.identity);
        buttonSound.audio.Play();
    }
	
	public virtual void  Main()
	{
	}
}
