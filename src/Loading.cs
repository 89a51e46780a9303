/*
 * Fills a slider with the loaded fraction, currentFiles divided by allFiles.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public int allFiles;
    public int currentFiles;
    public Slider loadingBar;

    public void UpdateSlider()
    {
        loadingBar.value = ((float)currentFiles / allFiles);
    }

}
