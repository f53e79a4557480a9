/*
 * Turns rotateCircle about its z axis by 4 degrees per second, scaled by Time.deltaTime so the
 * speed does not depend on frame rate.
 */
using UnityEngine;

[System.Serializable]
public class SpinBG : MonoBehaviour
{
	public GameObject rotateCircle;
	public void Update()
	{
	    float accumAngle = (rotateCircle.transform.rotation.eulerAngles.z + 4f * Time.deltaTime);
	    Quaternion q = rotateCircle.transform.rotation;
	    Vector3 euler = q.eulerAngles;
	    euler.z = accumAngle;
	    q.eulerAngles = euler;
	    rotateCircle.transform.rotation = q;
	}
}
