/*
 * Counts down while slowly spinning the Map object, then loads the play scene.
 */
using System;
using UnityEngine;

[Serializable]
public class loadingTimer : MonoBehaviour
{
	public float timer = 3;
	
	public virtual void  Update()
	{
        // With the default 3, the load starts after about three seconds and is requested every
        // frame once the timer is below zero.
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            Application.LoadLevel("2_PlayGame_08");
        }

        // Adds 0.3 degrees per frame, so spin speed follows the frame rate.
        float z = GameObject.Find("Map").transform.rotation.eulerAngles.z + 0.3f;
        Quaternion rotation = GameObject.Find("Map").transform.rotation;
        Vector3 angles = rotation.eulerAngles;
        angles.z = z;
        rotation.eulerAngles = angles;
        GameObject.Find("Map").transform.rotation = rotation;
    }
	
	public virtual void  Main()
	{
	}
}
