/*
 * Waits maxTimer seconds after each enable, then sets the Animator's Delay flag, which stays set.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimDelay : MonoBehaviour
{
    Animator anim;
    [HideInInspector] public float maxTimer; //tempo final para animar
    float timer;
    void Start()
    {
	timer = 0;
	anim = GetComponent<Animator> ();
    }
    void OnEnable()
    {
	timer = 0;
    }
    void Update ()
    {
        // With maxTimer at zero, the flag is set on the first frame.
        if(timer >= maxTimer)
        {
	    anim.SetBool ("Delay", true);
	}
	else
	{
	   timer += Time.deltaTime;
	}
    }
}
