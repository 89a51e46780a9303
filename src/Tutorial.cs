using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Three-page swipe tutorial; leaving the last page opens the menu and logs in.
/// </summary>
public class Tutorial : MonoBehaviour
{
    //Botões de voltar e avançar página
    [SerializeField]
    Button back;
    [SerializeField]
    Button fowards;
    //Lista de bolinhas
    List<Image> dotsList = new List<Image>();

    [SerializeField]
    Clothes_ clo;
    int page;
    //Area que cada página do tutorial ocupa (Anda 1 tutorial a cada 1560.8f)
    private const float pageSize = -1560.8f;
    //Referencia para a lerping da transição
    float currentPos;
    float nextPos;
    float lerpTimer;
    [SerializeField]
    float lerpMax;
    [SerializeField]
    RectTransform tutorialPanel;
    [SerializeField]
    RectTransform dotsPanel;
    //Imagem que contem background do tutorial atual
    Image myimage;
    //Sem isso aqui o update da algumas no primeiro frame..
    bool lerping;

    //=======SOM===========
    AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        //Adicionando todos os objetos no diretório, adicionando nossa lista
        foreach (RectTransform rt in dotsPanel)
        {
            dotsList.Add(rt.GetComponent<Image>());
        }
        //Por default a page é 0 então vai só setar certo.
        //A atribuição das páginas está no awake da Clothes_
        currentPos = nextPos = 0;
        back.onClick.AddListener(() =>
        {
            ChangePage(-1);
        });
        fowards.onClick.AddListener(() =>
        {
            ChangePage(1);
        });

        //Liga e desliga o obj do back button se necessitar
        if (page == 0)
        {
            back.gameObject.SetActive(false);
        }
        else
        {
            back.gameObject.SetActive(true);
        }
        //BackgroundColor = Verde Claro da Assista; ForeGroundColor = Branco
        dotsList[page].color = new Color(148f / 255f, 221f / 255f, 64f / 255f, 255f);
    }
    private void OnEnable()
    {
        lerping = false;
        lerpTimer = 0;
        currentPos = nextPos = 0;
        if (page == 0)
        {
            back.gameObject.SetActive(false);
        }
        else
        {
            back.gameObject.SetActive(true);
        }

        StartCoroutine(LateDotsFix());
    }

    //Precisa dessa corrotina pra resolver esse problema da variavel dotslist: Caso seja ativada pelo fade in ele
    //nao zera ela e duplica todos, pq o awake n ativa ele..
    IEnumerator LateDotsFix()
    {
        yield return null;
        dotsList[page].color = new Color(148f / 255f, 221f / 255f, 64f / 255f, 255f);
        // Assumes at least three dots; clears dot 2 in case the highlight stayed there from an
        // earlier run.
        dotsList[2].color = Color.white;
        
    }

    //Define o background do Tutorial.
    public void Setup(string[] pg)
    {
        //Reset
        pages = pg;
        page = 0;
        myimage = GetComponent<Image>();
    }

    async void ChangePage(int change)
    {
        //play
        audioSource.Play();
        //Muda o tutorial que esta sendo exibido no tutorial panel, depois atualiza a scene, caso contrario fica parado tudo..
        //-1 = back; 1 = next.

        int p = page;
        p += change;

        if (p < 0)
        {
            p = 0;
        }

        // Moving past the last dot ends the tutorial rather than sliding further.
        if (p > (dotsList.Count - 1))
        {
            {
                print("Change Status");
                p = 0;

                //Aqui aonde os clothes de fato aparece loggado
                clo.menupanel.SetActive(true);
                clo.menupanel.GetComponent<MenuPanel>().Setup();
                gameObject.SetActive(false);
                // The status is sent before logging in again, so the pupil comes back as a returning one.
                await clo.SetStatus(true);
                clo.Login();


            }
            return;
        }
        page = p;
        lerpTimer = 0;
        //Deu certo!!
        lerping = true;
        currentPos = nextPos;
        // Targets are accumulated from the previous target, so a click mid-slide jumps from where
        // the last slide was going.
        nextPos = currentPos + pageSize * change;
        if (page == 0)
        {
            back.gameObject.SetActive(false);
        }
        else
        {
            back.gameObject.SetActive(true);
        }
        dotsList[page].color = new Color(148f / 255f, 221f / 255f, 64f / 255f, 1f / 1f); //verde claro assista
        // The previously highlighted dot is page - change, valid because page was clamped and
        // change is ±1.
        dotsList[page - change].color = Color.white;
    }

    void Update()
    {
        if (lerping)
        {
            lerpTimer += Time.deltaTime;
            if (lerpTimer >= lerpMax)
            {
                lerpTimer = lerpMax;
                lerping = false;
            }
            // The constant offset is applied on every frame, so position 0 of the lerp maps to
            // -780.3809.
            Vector2 pos = new Vector2(Mathf.Lerp(currentPos, nextPos, (lerpTimer / lerpMax)) - 780.3809f, 0f);
            tutorialPanel.localPosition = pos;
        }
    }

    string[] pages = new string[3] { "Tutorial1", "Tutorial2", "Tutorial3" };
}
