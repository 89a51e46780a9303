/*
 * Data model for a lesson read from XML text, mapping element names to title, description, grade,
 * difficulty, kind, id and a list of questions.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;

[XmlRoot("Lesson")]
public class Lesson
{
    [XmlElement("Titulo")]
    public string title = "TesteTitle";

    [XmlElement("Enunciado")]
    public string description = "TesteDesc";

    [XmlElement("Serie")]
    public int grade;

    [XmlElement("Dificuldade")]
    public int difficulty;

    [XmlElement("Tipo")]
    public string kind = "MATH";

    [XmlElement("id")]
    public int id;

    /// <summary>
    /// With no XmlArray name, the list sits in an element called questions, each item named
    /// Perguntas.
    /// </summary>
    [XmlArrayItem("Perguntas")]
    public List<Question> questions;
    


    /// <summary>
    /// Malformed XML makes Deserialize throw instead of returning null.
    /// </summary>
    public static Lesson LoadFromText(string text)
    {
        var serializer = new XmlSerializer(typeof(Lesson));
        return serializer.Deserialize(new StringReader(text)) as Lesson;
    }
}
