/*
 * Copies one layer of the shared BGFlow offset into this RawImage's uvRect every frame, so images
 * on the same layer scroll together.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI; 
public class GetBGFlow : MonoBehaviour
{
    RawImage img;
    void Awake()
    {
	img = GetComponent<RawImage>();
    }
    private void OnEnable() {
	// If BGFlow has not woken yet, the coroutine waits one frame; the first enable after that only
	// sets firstTime.
	if(BGFlow.Instance == null)
	StartCoroutine(LateBGFlow());
	else
	   if(!BGFlow.Instance.firstTime)
	     BGFlow.Instance.firstTime = true;
	else
	    img.uvRect = new Rect(BGFlow.Instance.posX[layer], BGFlow.Instance.posY[layer], 1, 1);
    }
    /// <summary>
    /// Must be 0, 1 or 2, the size of BGFlow's arrays.
    /// </summary>
    [SerializeField] int layer; //parallax layer
    void Update()
    {
        img.uvRect = new Rect(BGFlow.Instance.posX[layer], BGFlow.Instance.posY[layer], 1, 1);
    }
    IEnumerator LateBGFlow()
    {
	yield return null;
	BGFlow.Instance.firstTime = true;
	img.uvRect = new Rect(BGFlow.Instance.posX[layer], BGFlow.Instance.posY[layer], 1, 1);

    }
}
