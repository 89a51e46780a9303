/*
 * Runs one quiz lesson on screen. SetLesson resets state, picks the subject planet and starts a
 * download for each non-empty image name, then calls Refresh, which draws a question only once
 * every download has reported back. ClickOnOption marks each answer right or wrong, stores it,
 * grants XP through Clothes_ and reveals the next button. NextQuestion then either shows the
 * following question or, past the last one, sends the joined answers and puts the result planet
 * into its win or lose pose. The question index, the answer array and the texture dictionary are
 * shared by all these steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

using UnityEngine.Networking;
using System.Collections.Generic;

public class QuestionFrontEnd : MonoBehaviour
{
    [SerializeField]
    private planet planetao;
    /// <summary>
    /// Shown while the lesson runs: SetLesson switches it to the subject, or shuts it down for any
    /// other kind, and NextQuestion shuts it down after the last answer.
    /// </summary>
    public planet planetao2;
    [SerializeField]
    TextMeshProUGUI questiontext;
    public Lesson actuallesson;
    public int question;
    public Clothes_ clo;

    /// <summary>
    /// Holds one chosen option index per question and is resized to the question count in
    /// SetLesson; its length sets how many values are sent at the end.
    /// </summary>
    private int[] resp = new int[0];
    /// <summary>
    /// Only the first slot is filled, in Start, with the question's own picture.
    /// </summary>
    private Image[] imgs = new Image[5];

    //Downloads
    int totalimages;
    /// <summary>
    /// Counts finished downloads, failed ones included, and is compared against totalimages to
    /// decide when the lesson may be shown.
    /// </summary>
    int doneimages;
    /// <summary>
    /// Gates Refresh: while false, Refresh does nothing, so no question is drawn with its picture
    /// still loading.
    /// </summary>
    bool areImagesDone;

    /// <summary>
    /// Keyed by the bare image name, without URL or extension, which is what the questions' images
    /// entries hold and what Refresh looks up.
    /// </summary>
    public Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

    MinimeQuestion mini;

    //Interfaces
    public GameObject mixedInterface;
    public GameObject imageInterface;
    public GameObject TextInterface;
    public GameObject btnNext;

    AudioSource audioSource;

    //Sprites dos corretos e errados
    [SerializeField]
    Sprite correct;
    [SerializeField]
    Sprite wrong;
    //Ultima imagem a ser clicada
    Image curimg;

    //Dropados na inspector
    [SerializeField]
    Slider xpslider;
    [SerializeField]
    TextMeshProUGUI lvlTxt;

    /// <summary>
    /// Kept as a float so the division in NextQuestion gives a fraction and not an integer.
    /// </summary>
    float rightAnswers;

    /// <summary>
    /// Also called from SetLesson each time a lesson begins, so these resets (score, hidden next
    /// button, XP display copied from Clothes_) run once per lesson.
    /// </summary>
    void Start()
    {
        rightAnswers = 0;
        btnNext.SetActive(false);
        audioSource = GetComponent<AudioSource>();
        imgs[0] = transform.Find("Painel").Find("Image").gameObject.GetComponent<Image>();
        mini = transform.Find("SideBar").Find("Minimi").gameObject.GetComponent<MinimeQuestion>();

        xpslider.value = clo.xpslider.value;
        lvlTxt.text = clo.lvltxt.text;
    }

    public void ClickOnOption(int i, Image img)
    {
        // The next button doubles as a lock: once an answer is given it is shown, so further
        // clicks are ignored until NextQuestion hides it again.
        if (!btnNext.activeSelf)
        {
            curimg = img;
            audioSource.Play();
            img.gameObject.SetActive(true);
            // correct holds an option index, so it is compared with the same i that the interface
            // passed in.
            if (i == actuallesson.questions[question].correct)
            {
                img.sprite = correct;
                rightAnswers++;
                clo.GainXP(actuallesson.questions[question].difficulty);
                xpslider.value = clo.xpslider.value;
                lvlTxt.text = clo.lvltxt.text;

            }
            else
            {
                img.sprite = wrong;
            }
            // The answer is stored before the index advances; after this, question points at the
            // next question, which NextQuestion compares against the count.
            resp[question] = i;
            question++;
            btnNext.SetActive(true);
        }
    }
    public void NextQuestion()
    {
        // Hides the right or wrong mark that ClickOnOption put on the last clicked option.
        curimg.gameObject.SetActive(false);
        btnNext.SetActive(false);

        if (question >= actuallesson.questions.Count)
        {
            //Ultimo botão. Pegamos a resposta das questões e enviamos pra classe Clothes_
            string respStr = "";
            // Joins the answers with '/': answers 2, 0 and 1 give "2/0/1".
            for (int i = 0; i < resp.Length; i++)
            {
                respStr += resp[i];
                if (i < resp.Length - 1)
                {
                    respStr += "/";
                }
            }

            clo.SendLessonDone(respStr, actuallesson);

            // Kinds map to indices 1, 0 and 2, matching the material order loaded in planet.Start
            // (Sci, Math, MiRio); any other kind leaves the planet as it was.
            if (actuallesson.kind == "MATH")
            {
                planetao.SwitchToPlanet(1);
            }
            else if (actuallesson.kind == "SCI")
            {
                planetao.SwitchToPlanet(0);
            }
            else if (actuallesson.kind == "MIRIO")
            {
                planetao.SwitchToPlanet(2);
            }

            // The pass threshold is the share of right answers: 7 correct of 10 gives 0.7 and
            // counts as a win.
            if ((rightAnswers / actuallesson.questions.Count) < 0.7f)
            {
                // Revision(true, false) sets the lose pose and Revision(true, true) the win pose;
                // 6 right of 10 gives 0.6 and takes this branch.
                planetao.Revision(true, false);
            }
            else
            {
                planetao.Revision(true, true);
            }
            
            // The in-lesson planet is hidden once the result planet takes over, and then this
            // panel switches itself off.
            planetao2.ShutDown();

            gameObject.SetActive(false);
            return;
        }

        Refresh();
    }

    //!--DOWNLOAD DAS IMAGENS--!
    IEnumerator GetTexture(string url, string imageName)
    {
        //DOWNLOAD TOOLBOX (UnityWebRequest)
        using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(url))
        {
            Debug.Log("antes do yield");
            yield return uwr.SendWebRequest();
            Debug.Log("passou do yield");
            // On a network or HTTP error nothing is stored, so Refresh later finds no key and
            // hides that picture.
            if (uwr.isNetworkError || uwr.isHttpError)
            {
                //Não salva a imagem
                Debug.Log(url);
                Debug.Log(uwr.error);
            }
            else
            {
                //Deu certo
                Texture2D tx = DownloadHandlerTexture.GetContent(uwr);
                // The same name can be queued more than once when several questions use it; each
                // copy is counted and downloaded, but only the first texture is kept.
                if (!textures.ContainsKey(imageName))
                {
                    //Add na lista, se ja não existir
                    textures.Add(imageName, tx);
                    Debug.Log(imageName + " adicionado com sucesso");
                }
            }
            // A failed download counts as done too, so the lesson still shows, without that image.
            doneimages++;
        }
        //Verificação se terminou os downloads das imagens, se esse for o caso é emitido areImagesDone e config feita no Refresh.
        if ((doneimages / totalimages == 1) || (doneimages == 0 && totalimages == 0))
        {
            // doneimages / totalimages is integer division, equal to 1 only once every counted
            // download is done: with 3 images, 2/3 is 0 and 3/3 is 1. The last download to finish
            // then draws the current question.
            areImagesDone = true;
            Refresh();
        }
    }

    /// <summary>
    /// Must run before any answer is clicked: it sizes resp, sets clo and resets the download
    /// counters that Refresh waits on.
    /// </summary>
    public void SetLesson(Lesson l, Clothes_ c)
    {
        //Reinicia o script enquanto ele estiver desligado, só pra garantir..
        Start();

        actuallesson = l;
        if (l.kind == "MATH")
        {
            planetao2.SwitchToPlanet(1);
        }
        else if (l.kind == "SCI")
        {
            planetao2.SwitchToPlanet(0);
        }
        else if (l.kind == "MIRIO")
        {
            planetao2.SwitchToPlanet(2);
        }
        else
        {
            planetao2.ShutDown();
        }
        question = 0;
        clo = c;

        resp = new int[l.questions.Count];

        totalimages = 0;
        doneimages = 0;
        areImagesDone = false;

        // Images are counted in a first pass, so totalimages is final before any download starts.
        foreach (Question q in actuallesson.questions)
        {
            foreach (string s in q.images)
            {
                if (s!="")
                {
                    totalimages++;
                }
            }
        }

        Debug.Log("totalimages:" + totalimages);
        if (totalimages == 0)
        {
            //Evita possibilidade de travar o questionario se não tiver nenhuma imagem no meio das questoes..
            areImagesDone = true;
        }
        foreach (Question q in actuallesson.questions)
        {
            foreach (string s in q.images)
            {
                if (s!="")
                {
                    Debug.Log("adicionado a queue de download: " + s);
                    // The request uses the name plus a .png suffix, while the dictionary key stays
                    // the bare name.
                    StartCoroutine(GetTexture("http://content.example/assista/images/jogos/imgreforco/" + s + ".png", s));
                }
            }
        }

        // While images are still loading this call does nothing and the last finished download
        // calls Refresh again; with no images, areImagesDone is already true and the first
        // question shows at once.
        Refresh();
    }

    void Refresh()
    {
        if (areImagesDone)
        {
            Debug.Log("carregamento finalizado");
            //Refreshs
            mini.Refresh();
            bool temimg = false;
            bool temtxt = false;
            // Both are turned back on first because the previous question may have hidden them.
            imgs[0].gameObject.SetActive(true);
            questiontext.gameObject.SetActive(true);
            if (actuallesson.questions[question].question!="")
            {
                //Trocado aspas fecha caractere técnico por ' ", mesma coisa pra traço
                string s = actuallesson.questions[question].question;
                s = s.Replace("\u0094", "”");
                s = s.Replace("\u0093", "“");
                s = s.Replace("\u0096", "-");
                questiontext.text = s;
            }
            else
            {
                questiontext.gameObject.SetActive(false);
            }
            // An empty name, or an image whose download failed, shows no image.
            if (textures.ContainsKey(actuallesson.questions[question].images[0]))
            {
                Debug.Log(actuallesson.questions[question].images[0]);
                // The sprite covers the whole texture with its pivot at the bottom-left corner;
                // preserveAspect keeps the picture's proportions inside the Image.
                imgs[0].sprite = Sprite.Create(textures[actuallesson.questions[question].images[0]], new Rect(0.0f, 0.0f, textures[actuallesson.questions[question].images[0]].width, textures[actuallesson.questions[question].images[0]].height), new Vector2(0.0f, 0.0f));
                imgs[0].preserveAspect = true;
            }
            else
            {
                imgs[0].gameObject.SetActive(false);
            }

            // images[0] is the question picture, so answer i pairs with images[i + 1]; images
            // needs at least one more entry than answers.
            for (int i = 0; i < actuallesson.questions[question].answers.Length; i++)
            {
                if (actuallesson.questions[question].images[i + 1] != "")
                {
                    temimg = true;
                }

                if (actuallesson.questions[question].answers[i] != "")
                {
                    temtxt = true;
                }
            }

            // If no answer has either text or an image, none of the three interfaces is turned on.
            if (temimg && temtxt)
            {
                mixedInterface.SetActive(true);
                mixedInterface.GetComponent<GenericQuestionInterf>().Setup(this, actuallesson.questions[question].images, actuallesson.questions[question].answers);
            }
            else if (temimg && !temtxt)
            {
                imageInterface.SetActive(true);
                imageInterface.GetComponent<GenericQuestionInterf>().Setup(this, actuallesson.questions[question].images, actuallesson.questions[question].answers);
            }
            else if (!temimg && temtxt)
            {
                TextInterface.SetActive(true);
                TextInterface.GetComponent<GenericQuestionInterf>().Setup(this, actuallesson.questions[question].images, actuallesson.questions[question].answers);
            }
        }
    }
}
