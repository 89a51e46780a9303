/*
 * Fills four answer buttons for the current question of qfe, reading answers and picture names
 * from qfe.actuallesson and loaded textures from qfe.textures. kindof chooses the layout:
 * "alltext" fills only labels, "allimages" only pictures, "mixed" both. Any other value turns on
 * both labels and pictures but fills neither. Each button's click reports its index, 0 to 3, and
 * its Image child back to qfe.ClickOnOption.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class GenericQuestionInterf : MonoBehaviour
{
    [Header("Questões")]
    public string kindof = "alltext";

    private TextMeshProUGUI[] textosperguntas = new TextMeshProUGUI[4];
    private Image[] imgs = new Image[4];
    [Space(20)]
    public QuestionFrontEnd qfe;
    [Header("Botões")]
    public Button r1;
    public Button r2;
    public Button r3;
    public Button r4;

    public void Setup(QuestionFrontEnd frontEnd, string[] images, string[] respostas)
    {
        // Resets Buttons
        r1.onClick.RemoveAllListeners();
        r2.onClick.RemoveAllListeners();
        r3.onClick.RemoveAllListeners();
        r4.onClick.RemoveAllListeners();

        //Creates OnButtonClick Events and link it to the QuestionFrontEnd ClickOnOption function
        r1.onClick.AddListener(delegate {
            qfe.ClickOnOption(0, r1.transform.Find("Image").GetComponent<Image>());
        });
        r2.onClick.AddListener(delegate {
            qfe.ClickOnOption(1, r2.transform.Find("Image").GetComponent<Image>());
        });
        r3.onClick.AddListener(delegate {
            qfe.ClickOnOption(2, r3.transform.Find("Image").GetComponent<Image>());
        });
        r4.onClick.AddListener(delegate {
            qfe.ClickOnOption(3, r4.transform.Find("Image").GetComponent<Image>());
        });

        //Sets up the questions
        if (kindof != "allimages"){
            textosperguntas[0] = r1.gameObject.transform.Find("TMP_Text").gameObject.GetComponent<TextMeshProUGUI>();
            textosperguntas[1] = r2.gameObject.transform.Find("TMP_Text").gameObject.GetComponent<TextMeshProUGUI>();
            textosperguntas[2] = r3.gameObject.transform.Find("TMP_Text").gameObject.GetComponent<TextMeshProUGUI>();
            textosperguntas[3] = r4.gameObject.transform.Find("TMP_Text").gameObject.GetComponent<TextMeshProUGUI>();
            foreach (TextMeshProUGUI t in textosperguntas)
            {
                t.gameObject.SetActive(true);
            }
        }

        // Pictures are turned on for every kind except "alltext".
        if (kindof != "alltext")
        {
            imgs[0] = r1.gameObject.transform.Find("Image").gameObject.GetComponent<Image>();
            imgs[1] = r2.gameObject.transform.Find("Image").gameObject.GetComponent<Image>();
            imgs[2] = r3.gameObject.transform.Find("Image").gameObject.GetComponent<Image>();
            imgs[3] = r4.gameObject.transform.Find("Image").gameObject.GetComponent<Image>();
            foreach (Image i in imgs)
            {
                i.gameObject.SetActive(true);
            }
        }

        // Answer i goes to button i, so the question needs at least four answers.
        if (kindof == "alltext")
        {
            for (int i = 0; i < textosperguntas.Length; i++)
            {
                string s = qfe.actuallesson.questions[qfe.question].answers[i];
                // Three control characters are swapped for quote marks and a dash before display.
                s = s.Replace("\u0094", "”");
                s = s.Replace("\u0093", "“");
                s = s.Replace("\u0096", "-");
                textosperguntas[i].text = s;
            }
        }
        // Mixed repeats the text step, then also sets pictures from images[1] to images[4].
        if (kindof == "mixed")
        {
            for (int i = 0; i < textosperguntas.Length; i++)
            {
                textosperguntas[i].gameObject.SetActive(true);
                string s = qfe.actuallesson.questions[qfe.question].answers[i];
                s = s.Replace("\u0094", "”");
                s = s.Replace("\u0093", "“");
                s = s.Replace("\u0096", "-");
                textosperguntas[i].text =s;
                // images[0] is skipped here, so answer i uses images[i + 1], e.g. answer 0 takes
                // images[1]; at least five entries are needed.
                // A picture that has no name, or whose download failed, is left blank.
                imgs[i].sprite = null;
                if (qfe.textures.ContainsKey(qfe.actuallesson.questions[qfe.question].images[i + 1]))
                    imgs[i].sprite = Sprite.Create(qfe.textures[qfe.actuallesson.questions[qfe.question].images[i + 1]],
                        new Rect(0, 0, qfe.textures[qfe.actuallesson.questions[qfe.question].images[i + 1]].width,
                        qfe.textures[qfe.actuallesson.questions[qfe.question].images[i + 1]].height), new Vector2(0, 0));
                imgs[i].preserveAspect = true;
            }
        }
        // Same picture step as the mixed kind, without labels.
        if (kindof == "allimages"){
            for (int i = 0; i < imgs.Length; i++)
            {
                // A picture that has no name, or whose download failed, is left blank.
                imgs[i].sprite = null;
                if (qfe.textures.ContainsKey(qfe.actuallesson.questions[qfe.question].images[i + 1]))
                    imgs[i].sprite = Sprite.Create(qfe.textures[qfe.actuallesson.questions[qfe.question].images[i + 1]],
                        new Rect(0, 0, qfe.textures[qfe.actuallesson.questions[qfe.question].images[i + 1]].width,
                        qfe.textures[qfe.actuallesson.questions[qfe.question].images[i + 1]].height), new Vector2(0, 0));
                imgs[i].preserveAspect = true;
            }
        }
    }
}
