/*
 * Rewrites the attached TextMeshPro text once, in Awake, turning each <frac>a:b</frac> span into
 * rich-text markup that stacks the numerator over the denominator with an underscore bar. Frac
 * handles the first span, replaces every identical copy of it, then calls itself on the result
 * until no <frac> tag remains.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FractionConverter : MonoBehaviour
{
    TextMeshProUGUI tmp;
    void Awake()
    {
        tmp = GetComponent<TextMeshProUGUI>();
        string text = tmp.text;

        text = Frac(text);

        tmp.text = text;
    }

    string Frac(string text){
        if(text.Contains("<frac>")){

            // x is the index just past the opening tag and y is the first closing tag, so the text
            // between them is split on ':' into numerator and denominator.
            int x = (text.IndexOf("<frac>")+"<frac>".Length);

            print(x);

            int y = text.IndexOf("</frac>");

            print(y);

            string fracCode = text.Substring(x,y-x);

            print(fracCode);

            string[] numbers = fracCode.Split(':');

            print(numbers[0]);
            print(numbers[1]);

            string bar = "";

            string sb;

            // The bar has one underscore per digit of the longer number, so 12:5 gives "__".
            if(numbers[0].Length >= numbers[1].Length){
                for(int j = 0; j < numbers[0].Length; j++){
                    bar += "_";
                }

                // Negative spacing steps back over the numerator so the bar lies on top of it. For
                // 12:5 the shifts are -2em, then -1.5em, then a trailing +0.5em.
                sb = "<voffset=-0.5em><size=" + (tmp.fontSize * 2f) + "><sup>" + numbers[0] + "<space=-" + numbers[0].Length + "em>" + bar + "<space=" + ((numbers[0].Length * -0.5f) - 0.5f) + "em></sup><sub>" + numbers[1] + "</sub><space=" + ((numbers[0].Length * 0.5f) - 0.5f) + "em></size></voffset>";
            } else {

                for(int j = 0; j < numbers[1].Length; j++){
                    bar += "_";
                }

                    // The leading space centres the numerator, e.g. a 3-digit denominator gives 1.5 - 0.5 = 1em.
                    sb = "<voffset=-0.5em><size=" + (tmp.fontSize * 2f) + "><space=" + (numbers[1].Length * 0.5f - 0.5f) + "em><sup>" + numbers[0] + "<space=-" + ((numbers[1].Length * 0.5f + 0.5f)) + "em>" + bar + "<space=-" + numbers[1].Length + "em></sup><sub>" + numbers[1] + "</sub><space=0em></size></voffset>";

            }

            // Floats are turned into text using the current culture, which can give a decimal
            // comma, but the tag values need a dot.
            string newString = sb.Replace(',', '.');

            text = text.Replace("<frac>" + fracCode + "</frac>", newString);

            text = Frac(text);

         }

         return text;

    }
}  
