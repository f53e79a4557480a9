using System;
using UnityEngine;

[Serializable]
public class colorChange : MonoBehaviour
{
	public float duration = 2f;
	public Color color0 = Color.red;
	public Color color1 = Color.blue;      //The colours are is changes to
	
	/// <summary>
	/// PingPong runs t from 0 to 1 and back, so with duration 2 the text reaches color1 at 2
	/// seconds and returns at 4.
	/// </summary>
	public virtual void  Update()
	{
		//Set the time
		float t = Mathf.PingPong(Time.time, duration) / duration;
		//Set the colour
		guiText.color = Color.Lerp(color0, color1, t);
	}
	
	public virtual void  Main()
	{
	}
}
