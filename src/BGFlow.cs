/*
 * Keeps three scroll offsets that grow every frame and shares them through Instance, which
 * GetBGFlow reads by layer index.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGFlow : MonoBehaviour
{
    [SerializeField]
    private float speedX; 
    [SerializeField]
    private float speedY; 

    [HideInInspector]
    public float[] posX;
    [HideInInspector]
    public float[] posY;
    [HideInInspector]
    public static BGFlow Instance;
    [HideInInspector]
    public bool firstTime;
    private void Awake() {
	posX = new float[3];
	posY = new float[3];
	firstTime = false;
	Instance = this;
    }
    private void Update ()
    {
        // Layer 2 moves at the set speed, layer 1 five times faster and layer 0 fifteen times; at
        // speedX 0.1, layer 0 gains 1.5 per second.
        posX[2] += speedX * Time.deltaTime;
        posY[2] += speedY * Time.deltaTime;

        posX[1] += (speedX*5) * Time.deltaTime;
        posY[1] += (speedY*5)  * Time.deltaTime;

        posX[0] += (speedX*15)  * Time.deltaTime;
        posY[0] += (speedY*15)  * Time.deltaTime;
    }
}
