/*
 * Player profile read from XML text, holding identity fields, serie, points, XP, level and a
 * string code for each outfit slot.
 */
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using System.IO;

public class User
{
    /// <summary>
    /// Field initializers act as defaults, since elements missing from the XML leave them
    /// unchanged.
    /// </summary>
    [XmlElement("Name")]
    public string name = "Aluno Teste";
    [XmlElement("Matricula")]
    public string mat = "";
    [XmlElement("Escola")]
    public string scl = "Escola Exemplo";
    [XmlElement("Email")]
    public string mail = "aluno@mail.example";
    [XmlElement("Serie")]
    public int serie;

    [XmlElement("Points")]
    public int points;

    [XmlElement("XP")]
    public int xp;

    [XmlElement("Level")]
    public int lvl;

    [XmlElement("leg")]
    public string leg = "";

    /// <summary>
    /// Outfit slots start at "0", while leg starts empty.
    /// </summary>
    [XmlElement("torso")]
    public string torso = "0";

    [XmlElement("body")]
    public string body = "0";

    [XmlElement("head")]
    public string head = "0";

    [XmlElement("shoes")]
    public string shoes = "0";

    [XmlElement("face")]
    public string face = "0";


    /// <summary>
    /// Malformed XML makes Deserialize throw instead of returning null.
    /// </summary>
    public static User LoadFromText(string text)
    {
        var serializer = new XmlSerializer(typeof(User));
        return serializer.Deserialize(new StringReader(text)) as User;
    }
}
