/*
 * Puts this object's TrailRenderer on the "Ball" sorting layer when the script starts.
 */
using UnityEngine;

public class trailRendererShowing : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        TrailRenderer tr = (TrailRenderer)GetComponent(typeof(TrailRenderer));
        tr.sortingLayerName = "Ball";
    }

    void Main()
    {
    }
}
