/*
 * XML data model for one question, with kind, text, correct answer and difficulty as attributes,
 * and answers and image names as arrays initialized to five empty strings.
 */
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("Question")]
public class Question
{
    [XmlAttribute("Kind")]
    public string kind;

    [XmlAttribute("Question")]
    public string question;

    [XmlArray("Answers")]
    public string[] answers = {"","","","",""};

    [XmlArray("Images")]
    public string[] images = {"","","","","" };

    [XmlAttribute("CorrectAnswer")]
    public int correct;

    [XmlAttribute("Difficulty")]
    public int difficulty;

    
}
