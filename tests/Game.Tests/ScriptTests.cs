/*
 * Tests single scripts outside the full game: the fraction markup that FractionConverter writes,
 * how CameraScript letterboxes or pillarboxes to 16:9 when the screen size changes, and how Lesson
 * and User read the web service's XML. The scene-based tests build their objects between
 * Player.BeginScene and Player.EndScene, then drive them with Player.Execute and Player.Step.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

public class ScriptTests
{
    /// <summary>
    /// Adds the converter to a page between BeginScene and EndScene and reads the text back
    /// afterwards, so the result is what the converter did to the page during that scene.
    /// </summary>
    static string Frac(string text)
    {
        Player.BeginScene();
        var page = new GameObject("Page", typeof(RectTransform), typeof(TextMeshProUGUI));
        page.GetComponent<TextMeshProUGUI>().text = text;
        page.AddComponent<FractionConverter>();
        Player.EndScene();
        return page.GetComponent<TextMeshProUGUI>().text;
    }

    [Fact]
    public void FractionConverterStacksTheNumeratorOverTheDenominator()
    {
        Assert.Equal("a <voffset=-0.5em><size=72><sup>1<space=-1em>_<space=-1em></sup><sub>2</sub><space=0em></size></voffset> b",
            Frac("a <frac>1:2</frac> b"));
        // With a three-digit denominator the expected markup adds a leading 1em space, writes
        // three underscores, and uses −2em and −3em spacing where a one-digit denominator needs
        // one underscore and −1em.
        Assert.Equal("<voffset=-0.5em><size=72><space=1em><sup>1<space=-2em>___<space=-3em></sup><sub>234</sub><space=0em></size></voffset>",
            Frac("<frac>1:234</frac>"));
    }

    [Fact]
    public void CameraKeepsSixteenByNineAndFollowsAResize()
    {
        Player.BeginScene();
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(CameraScript)).GetComponent<Camera>();
        Player.EndScene();
        Player.Execute("resize 1024 768");
        Player.Step(0.02f);
        // At 1024×768 (4:3) the 16:9 view fills (4/3)/(16/9) = 0.75 of the height, and the spare
        // 0.25 is split evenly above and below, which puts y at 0.125.
        Assert.Equal(0.125f, camera.rect.y, 3);
        Assert.Equal(0.75f, camera.rect.height, 3);
        Assert.Equal(1f, camera.rect.width, 3);
        Player.Execute("resize 2520 1080");
        Player.Step(0.02f);
        // At 2520×1080 (7:3) the width fraction is (16/9)/(7/3) ≈ 0.762, and x ≈ (1 − 0.762)/2 ≈
        // 0.119 centres the view.
        Assert.Equal(0.762f, camera.rect.width, 3);
        Assert.Equal(0.119f, camera.rect.x, 3);
        Assert.Equal(new Vector2(0, 1), new Vector2(camera.rect.y, camera.rect.height));
    }

    [Fact]
    public void LessonAndUserLoadFromTheWebServicesXml()
    {
        // The lesson file is read from the test output directory, so it has to be copied there
        // with the build.
        var lesson = Lesson.LoadFromText(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data/lessons/1.xml")));
        Assert.Equal(("Frações", "MATH", 1, 3), (lesson.title, lesson.kind, lesson.id, lesson.questions.Count));
        var q = lesson.questions[1];
        Assert.Equal(("Qual figura mostra metade?", 0, 3), (q.question, q.correct, q.difficulty));
        Assert.Equal(new[] { "metade", "um quarto", "três quartos", "inteiro" }, q.answers);
        // The image list has one more entry than the answer list, and its first entry is empty.
        Assert.Equal(new[] { "", "metade", "quarto", "tres-quartos", "inteiro" }, q.images);

        var user = User.LoadFromText("<User><Name>Bruno Lima</Name><Matricula>1002</Matricula><Serie>6</Serie><Points>35</Points><Level>2</Level>"
            + "<torso>sprites/Torso/camisa-02</torso><body>140$90$60?70$160$80</body></User>");
        Assert.Equal(("Bruno Lima", "1002", 6, 35, 2), (user.name, user.mat, user.serie, user.points, user.lvl));
        // A tag missing from the XML, legs here, loads as an empty string rather than null.
        Assert.Equal(("sprites/Torso/camisa-02", "140$90$60?70$160$80", ""), (user.torso, user.body, user.leg));
    }
}
