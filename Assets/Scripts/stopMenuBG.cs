/*
 * Silences the AudioSource on the object named PolygonEvolution_ost once, when this script starts.
 */
using UnityEngine;

public class stopMenuBG : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        ((AudioSource)GameObject.Find("PolygonEvolution_ost").GetComponent(typeof(AudioSource))).volume = 0;
    }

    void Main()
    {
    }
}
