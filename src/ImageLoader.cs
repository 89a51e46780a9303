using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads sprites from Resources into a cache keyed by path, counts finished loads against a running
/// total, and hands the cache to the Clothes_ manager once every requested path is done.
/// </summary>
public class ImageLoader : MonoBehaviour
{
    Dictionary<string, Sprite> imgs = new Dictionary<string, Sprite>(), showcase = new Dictionary<string, Sprite>();
    Clothes_ clo;
    int totalimages, doneimages;
    string loginAnswer;
    public void LoadAllImages(string stringao, Clothes_ c, string returnfromweb)
    {
        clo = c;

        // The "elementos/certo" sprite is always requested alongside the list; counted afresh on
        // each call, it is in totalimages while it loads.
        totalimages = imgs.ContainsKey("elementos/certo") ? 0 : 1;
        if (!imgs.ContainsKey("elementos/certo"))
            StartCoroutine(GetTexture("elementos/certo"));
        loginAnswer = returnfromweb;

        String[] paths = stringao.Split('~');

        // The cache may also hold "elementos/certo", so it counts as complete when every part is
        // present.
        if (Array.TrueForAll(paths, imgs.ContainsKey))
        {
            FinishedLoading();
            return;
        }

        doneimages = 0;
        // The total is counted first, before any load starts, so no finished load compares
        // doneimages against a partial total. A cached part counts as done at once.
        totalimages += paths.Length;

        foreach (string path in paths)
        {
            if (!imgs.ContainsKey(path))
                StartCoroutine(GetTexture(path));
            else
            {
                doneimages++;
            }
        }
    }

    public async Task LoadImagesAsync(string allInOne, Clothes_ c, string returnfromweb)
    {
        clo = c;
        loginAnswer = returnfromweb;

        String[] Exploded = allInOne.Split('~');

        List<string> toLoad = new List<string>();

        if (!imgs.ContainsKey("elementos/certo"))
            toLoad.Add("elementos/certo");

        // Counted afresh on each call: the sprite above while it loads, then every part, a cached
        // one counting as done at once.
        totalimages = toLoad.Count;

        if (Array.TrueForAll(Exploded, imgs.ContainsKey))
        {
            FinishedLoading();
            return;
        }
        else
        {
            doneimages = 0;
            //verifica quais vamos carregar
            totalimages += Exploded.Length;

            foreach (string path in Exploded)
            {
                if (!imgs.ContainsKey(path))
                    toLoad.Add(path);
                else
                    doneimages++;
            }
        }


        clo.loadingpanel.SetActive(true);
        Loading ldng = clo.loadingpanel.GetComponent<Loading>();
        ldng.allFiles = toLoad.Count;
        ldng.currentFiles = 0;

        ldng.UpdateSlider();

        List<Task> loads = new List<Task>();
        foreach (string path in toLoad)
        {
            loads.Add(GetTextureAsync(path));
        }
        await Task.WhenAll(loads);
    }

    IEnumerator GetTexture(string path)
    {
        var sprite = Resources.Load<Sprite>(path);
        yield return sprite;
        imgs[path] = sprite;
        doneimages++;
        // Integer division: this is 1 only when doneimages equals totalimages, or is at least that
        // and below twice that. For example 3/4 gives 0 and 4/4 gives 1.
        if (doneimages / totalimages == 1)
            FinishedLoading();
    }

    async Task GetTextureAsync(string path)
    {
        ResourceRequest request = Resources.LoadAsync<Sprite>(path);
        var loadingbar = clo.loadingpanel.GetComponent<Loading>();
        // Polls about every millisecond until the Resources request finishes, so the slider only
        // advances once the asset is ready.
        while (!request.isDone)
        {
            await Task.Delay(1);
        }
        loadingbar.currentFiles++;
        loadingbar.UpdateSlider();
        var sprite = (Sprite)request.asset;


        // A path listed twice loads twice, as both loads start before either one is cached.
        imgs[path] = sprite;
        doneimages++;
        if (doneimages / totalimages == 1)
        {
            clo.loadingpanel.SetActive(false);

            FinishedLoading();
        }
    }

    /// <summary>
    /// Passes the whole cache to the manager, then shows login with the string given to the load
    /// call.
    /// </summary>
    private void FinishedLoading()
    {
        clo.itens = imgs;

        clo.ShowLogin(loginAnswer);
    }
}
