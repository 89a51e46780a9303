/*
 * Sets x to 1051 scaled by the aspect ratio over 16:9, keeping y.
 */
using UnityEngine;

public class PosFix : MonoBehaviour
{
    void Awake()
    {
    	transform.position = new Vector2(1051f * (Camera.main.aspect/1.7777778f), transform.position.y);
    }
}
