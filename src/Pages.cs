using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Slides a row of equal-width pages left and right with back/next buttons and one dot per page;
/// pages are assumed to be exactly one parent-width wide.
/// </summary>
public class Pages : MonoBehaviour
{
    //References para o engine da paginação
    private float curPos;
    private float nextPos;
    /// <summary>
    /// Negative because moving to the next page shifts the content left; the value is replaced in
    /// LateStart by the parent's width.
    /// </summary>
    private float pageSize = -640f;
    RectTransform rt;
    [SerializeField]
    Button back;
    [SerializeField]
    Button next;
    //Tempo para a lerp
    float curTime;
    [SerializeField]
    float maxTime;
    bool lerping;
    //Controles de paginação
    [SerializeField]
    Transform dotsList;
    [SerializeField]
    GameObject dot;
    //Pagina atual (para afetação das "dots" e liberação/bloqueio de botões)
    int curpage;
    //Lista de UI.Image pra cores diferentes em suas respectivas pg.
    List<Image> dots = new List<Image>();

    void Start()
    {
        curpage = 0;

        rt = GetComponent<RectTransform>();

        //configura os botões de 'back' e 'next'
        back.onClick.AddListener(() =>
        {
            ChangePage(false);

        });
        next.onClick.AddListener(() =>
        {
            ChangePage(true);

        });

        //Corrotina pra esperar pelo layout ser configurado (e seu tamanho estar correto)
        StartCoroutine(LateStart());
    }

    IEnumerator LateStart()
    {
        // Retries every 0.2 seconds until the layout has given this rect a non-zero width, since
        // the page count is derived from that width.
        yield return new WaitForSeconds(0.2f);
        if (rt.sizeDelta.x <= 0)
        {
            //A layout ainda não configurou e está zerado
            print("break");
            StartCoroutine(LateStart());
            yield break;
        }
        pageSize = transform.parent.GetComponent<RectTransform>().sizeDelta.x * -1f;
        print("pagesize: " + pageSize);
        print(rt.sizeDelta.x % Mathf.Abs(pageSize));
        // The total width must be a whole number of pages, e.g. 1920 wide with 640 pages gives 3;
        // otherwise an empty child is added each frame to grow the layout until it divides evenly.
        while (rt.sizeDelta.x % Mathf.Abs(pageSize) != 0)
        {
            print("Wrong");
            new GameObject("GO", typeof(RectTransform)).transform.SetParent(transform, false);
            //Verifica se a area total divide a area de uma pagina formando uma num inteiro. Caso não forme, aumenta a area total do rt.
            yield return null;
        }

        //Verifica o estado do botão de back
        if (curPos - pageSize > 0)
        {
            back.gameObject.SetActive(false);
        }
        else
        {
            back.gameObject.SetActive(true);
        }

        //Verifica o estado do botão de next
        if (curPos + pageSize <= rt.sizeDelta.x * -1f)
        {
            next.gameObject.SetActive(false);
        }
        else
        {
            next.gameObject.SetActive(true);
        }


        // Rounded, not truncated, so a width like 1919.9 over 640 still gives 3 dots.
        int nmb = Mathf.RoundToInt((rt.sizeDelta.x) / Mathf.Abs(pageSize));
        print(rt.sizeDelta.x);
        print(Mathf.Abs(pageSize));
        print(nmb);
        //Cria "dotsList" com o numero de objetos necessarios (numero de pgs) e os deixa brancos
        for (int i = 0; i < nmb; i++)
        {
            GameObject go = Instantiate(dot, dotsList);
            dots.Add(go.GetComponent<Image>());
        }
        // The current page's dot is green (148, 221, 64) and all others stay white.
        dots[curpage].color = new Color(148f / 255f, 221f / 255f, 64f / 255f, 255f / 255f);
    }

    //Controle do engine: Altera a página e Update, que faz o processo do lerp, até ao terminar
    void ChangePage(bool nxt)
    {
        // Clicks during a slide are ignored so curPos and curpage stay consistent with the running
        // lerp.
        if (!lerping)
        {

            curTime = 0;
            curPos = rt.anchoredPosition.x;
            if (nxt)
            {
                nextPos = curPos + pageSize;
                dots[curpage].color = Color.white;
                curpage++;
            }
            else
            {
                nextPos = curPos - pageSize;
                dots[curpage].color = Color.white;
                curpage--;
            }
            lerping = true;

            //Verifica o estado do botão de back
            if (nextPos - pageSize > 0)
            {
                back.gameObject.SetActive(false);
            }
            else
            {
                back.gameObject.SetActive(true);
            }

            //Verifica o estado do botão de next
            if (nextPos + pageSize <= rt.sizeDelta.x * -1f)
            {
                next.gameObject.SetActive(false);
            }
            else
            {
                next.gameObject.SetActive(true);
            }
            dots[curpage].color = new Color(148f / 255f, 221f / 255f, 64f / 255f, 255f / 255f);
        }
    }

    void Update()
    {
        if (lerping)
        {
            Lerping();
        }
    }
    void Lerping()
    {
        //Enquanto ela estiver fazendo a lerp, fique alterando a posição do rt com lerping
        curTime += Time.deltaTime;
        // Clamped so the last frame lands exactly on nextPos instead of overshooting.
        if (curTime >= maxTime)
        {
            curTime = maxTime;
            lerping = false;
        }
        rt.anchoredPosition = new Vector2(Mathf.Lerp(curPos, nextPos, curTime / maxTime), rt.anchoredPosition.y);
    }

    //Essa publica serve para garantir que se a galaxia começar no minigame revision, a galaxia ser resetada depois.
    public void Refresh()
    {

        //Reset das referencias do engine da paginação
        curTime = 0;
        curpage = 0;
        curPos = 0f;
        // The row, the dots and the buttons go back to the first page too.
        lerping = false;
        rt.anchoredPosition = new Vector2(curPos, rt.anchoredPosition.y);
        for (int i = 0; i < dots.Count; i++)
            dots[i].color = i == curpage ? new Color(148f / 255f, 221f / 255f, 64f / 255f, 255f / 255f) : Color.white;
        back.gameObject.SetActive(curPos - pageSize <= 0);
        next.gameObject.SetActive(curPos + pageSize > rt.sizeDelta.x * -1f);
    }
}
