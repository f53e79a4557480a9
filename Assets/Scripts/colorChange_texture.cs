using System;
using UnityEngine;

[Serializable]
public class colorChange_texture : MonoBehaviour
{
	public float duration = 2f;
	public Color color0 = Color.red;
	public Color color1 = Color.blue;      //The colours are is changes to
	
	/// <summary>
	/// Same cycle as the text version but tints a GUITexture; duration must be above zero.
	/// </summary>
	public virtual void Update()
	{
		//Set the time
		float t = Mathf.PingPong(Time.time, duration) / duration;
		//Set the colour
		guiTexture.color = Color.Lerp(color0, color1, t);
	}
	
	public virtual void Main()
	{
	}
}
