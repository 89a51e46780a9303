/*
 * Plays the lesson flow as user 1002 through text commands. The flow runs through the galaxy of
 * subjects, a lesson's three questions (with text, mixed and image answers), and the revision, win
 * or lose, and achievement screens at the end. Do is given a condition wherever a step finishes
 * over later frames, such as opening a lesson or going back to the menu. Frames gives animations
 * time to settle before positions are read. Panel's text follows Player.Show: one object per line,
 * with its components described.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class LessonTests
{
    /// <summary>
    /// The planet's renderer carries the current subject's material, and its enabled flag tells
    /// whether a planet is drawn at all.
    /// </summary>
    static Renderer PlanetRenderer => Find("Planet").GetComponent<Renderer>();
    static string PlanetName => Get<TMPro.TMP_Text>("Galaxy/PlanetName").text;

    [Fact]
    public void TheGalaxySwipesBetweenSubjectsAndPlaysOne()
    {
        using var game = new Game();
        Login("1002");
        Do("click Menu/Play");
        Assert.Equal(("Matemática", "Math", "atm2"), (PlanetName, PlanetRenderer.material.name, Get<Renderer>("Planet/placeholder/atm").material.name));
        Assert.True(PlanetRenderer.enabled);

        // The name changes on the click, while the material changes only after the swipe, within 8
        // frames here.
        Do("click Galaxy/Forward");
        Assert.Equal(("Língua Portuguesa", "Math"), (PlanetName, PlanetRenderer.material.name));
        Frames(8);
        Assert.Equal("Sci", PlanetRenderer.material.name);
        // A Forward click made this soon after the last one leaves the name unchanged.
        Do("click Galaxy/Forward");
        Assert.Equal("Língua Portuguesa", PlanetName);
        Frames(30);
        Do("click Galaxy/Forward");
        Frames(30);
        Do("click Galaxy/Forward");
        Frames(30);
        Assert.False(PlanetRenderer.enabled);
        Do("click Galaxy/Forward");
        Frames(30);
        // Going forward past the last subject wraps round to Matemática.
        Assert.Equal(("Matemática", "Math"), (PlanetName, PlanetRenderer.material.name));
        Do("click Galaxy/Back");
        Frames(30);
        Do("click Galaxy/Back");
        Frames(30);
        Assert.Equal(("Missão Pelnoto", "MiRio"), (PlanetName, PlanetRenderer.material.name));

        Do("click Galaxy/Play");
        Frames(30);
        Assert.Equal("Rumo a Pelnoto", Get<LessonButton>("Lessons/LessonButton").buttontext.text);
        Assert.Single(Panel("Tabs").Split('\n'), l => l.Contains("LessonButton"));
        // Opening a subject's lessons sends the planet below y = -300, and BackToPlanets brings it
        // back above -100 within the next 60 frames.
        Assert.True(Find("Planet").transform.position.y < -300);
        Do("click BackToPlanets");
        Assert.False(Active("Canvas/Tabs"));
        Frames(60);
        Assert.True(Find("Planet").transform.position.y > -100);
        Do("click Galaxy/Menu");
        Assert.True(Active("Menu/Play"));
        Assert.False(PlanetRenderer.enabled);

        // A rebuild with fewer subjects than the one last shown starts again at the first; with none it names nothing.
        var galaxy = Manager.galaxypanel.GetComponent<GalaxyPanel>();
        galaxy.GeneratePanels(new[] { "lessonlist", "2^Leitura^SCI", "<User/>" }, Manager.tabspannel, Manager.buttonpannel, Manager);
        Assert.Equal("Língua Portuguesa", galaxy.transform.Find("PlanetName").GetComponent<TMPro.TMP_Text>().text);
        // No assertion follows: a list with no subjects must only build without throwing.
        galaxy.GeneratePanels(new[] { "lessonlist", "<User/>" }, Manager.tabspannel, Manager.buttonpannel, Manager);
    }

    /// <summary>
    /// Each Back is followed by 30 frames so the swipe settles before the next click. The lesson
    /// button's click is given the condition that the first text answer is active.
    /// </summary>
    static void StartLesson(int backs = 0)
    {
        Login("1002");
        Do("click Menu/Play");
        for (int i = 0; i < backs; i++)
        {
            Do("click Galaxy/Back");
            Frames(30);
        }
        Do("click Galaxy/Play");
        Do("click Lessons/LessonButton", () => Active("TextAnswers/A1"));
    }

    static void Answer(string choice) => Do("click " + choice);

    [Fact]
    public void ALessonPassedGainsALevelItsClothesAndTheAchievementPopUp()
    {
        using var game = new Game();
        StartLesson();
        string question = Panel("Question");
        // The first question uses the text answer layout, so the mixed and image answer sets stay
        // hidden.
        Assert.Contains("QuestionText \"Que fração da pizza foi comida?\"", question);
        Assert.Contains("Image sprite=pizza", question);
        Assert.Contains("Name \"Bruno Lima\"", question);
        Assert.Contains("TMP_Text \"3/4\"", question);
        Assert.False(Active("MixedAnswers/A1") || Active("ImageAnswers/A1"));
        Do("click Painel/Image");
        Assert.Equal("pizza", Get<Image>("Zoom/Image").sprite.name);
        Do("click Question/Zoom");
        Assert.False(Active("Question/Zoom"));

        // A3 is the right answer: its mark turns to certo and the XP bar reaches 0.9.
        Answer("TextAnswers/A3");
        Assert.Equal("certo", Get<Image>("TextAnswers/A3/Image").sprite.name);
        Assert.Equal(0.9f, Get<Slider>("Question/XP").value, 3);
        // A second answer to the same question is not marked.
        Answer("TextAnswers/A1");
        Assert.False(Active("TextAnswers/A1/Image"));
        Do("click Question/Next");
        Assert.Contains("Image sprite=metade", Panel("Question").Split("MixedAnswers")[1]);
        Assert.False(Active("TextAnswers/A1") || Active("ImageAnswers/A1"));
        Answer("MixedAnswers/A1");
        Do("click Question/Next");
        Assert.Equal("inteiro", Get<Image>("ImageAnswers/A4/Image").sprite.name);
        Assert.False(Active("TextAnswers/A1") || Active("MixedAnswers/A1"));
        Answer("ImageAnswers/A4");
        Assert.Equal("Nível 3", Get<TMPro.TMP_Text>("Question/Level").text);
        Do("click Question/Next", () => Active("AchievementPopUp/Close"));

        Assert.True(Active("Revision/Passed") && Active("Canvas/Win") && !Active("Revision/Failed"));
        // The splits keep the lines between the Markers object and the next Panel, one marker and
        // one number for each question.
        Assert.Equal(new[] { "Marker sprite=certo", "Number \"1\"", "Marker sprite=certo", "Number \"2\"", "Marker sprite=certo", "Number \"3\"" },
            Panel("Revision").Split("Markers")[1].Split("Panel")[0].Split('\n').Select(l => l.Trim()).Where(l => l != ""));
        Frames(5);
        // A passed lesson leaves the planet at y = -1184, while the failing test expects -300.
        Assert.Equal(new Vector3(0, -1184f, -295f), Find("Planet").transform.position);
        string popup = Panel("AchievementPopUp");
        Assert.Contains("Title \"Nota máxima\"", popup);
        Assert.DoesNotContain("Primeira lição", popup);
        foreach (var item in new[] { "cabelo-03", "camisa-03", "calca-02", "tenis-03" }) Assert.Contains($"Image sprite={item}_Display", popup);
        Do("click AchievementPopUp/Close");
        Assert.False(Active("Canvas/AchievementPopUp"));

        Do("click Revision/Menu", () => Active("Menu/Play") && !Active("Canvas/Loading"));
        Assert.Contains("Level \"Nível 3\"", Panel("Menu"));
        // Back at the menu the new level shows, with the XP bar at 0.2.
        Assert.Contains("XP slider=0.2", Panel("Menu"));
        Assert.False(Active("Canvas/Win"));
    }

    [Fact]
    public void ALessonFailedShowsTheLosePoseAndCanBeRedone()
    {
        using var game = new Game();
        StartLesson();
        foreach (var choice in new[] { "TextAnswers/A1", "MixedAnswers/A2", "ImageAnswers/A1" })
        {
            Answer(choice);
            Assert.Equal("errado", Get<Image>(choice + "/Image").sprite.name);
            // After the last wrong answer, Next opens the revision instead of another question, so
            // the condition accepts either screen.
            Do("click Question/Next", () => Active("Revision/Redo") || Active("Painel"));
        }
        Wait(() => Active("Revision/Failed"));
        Frames(5);
        Assert.True(Active("Canvas/Lose") && !Active("Revision/Passed") && !Active("Canvas/AchievementPopUp"));
        Assert.Equal(3, Panel("Revision").Split('\n').Count(l => l.Contains("Marker sprite=errado")));
        Assert.Equal(new Vector3(0, -300f, -295f), Find("Planet").transform.position);
        // Failing keeps the level at 2, while passing reaches Nível 3.
        Assert.Equal(2, Find("Manager").GetComponent<Clothes_>().GetCurLvl());

        Do("click Revision/Redo", () => Panel("Question").Contains("QuestionText \"Que fração da pizza foi comida?\""));
        Assert.False(Active("Canvas/Revision") || Active("Canvas/Lose"));
    }

    [Fact]
    public void AQuestionShowsWithoutAnImageThatFailedToDownloadAndWithoutText()
    {
        using var game = new Game();
        string images = System.IO.Path.Combine(System.AppContext.BaseDirectory, "data/images/");
        // Renaming the two images makes their download fail. The finally puts them back even when
        // StartLesson throws, so later tests still find them.
        foreach (var name in new[] { "pizza", "metade" }) System.IO.File.Move(images + name + ".png", images + name + ".off");
        try { StartLesson(); }
        finally { foreach (var name in new[] { "pizza", "metade" }) System.IO.File.Move(images + name + ".off", images + name + ".png"); }
        Assert.Contains("QuestionText \"Que fração da pizza foi comida?\"", Panel("Question"));
        Assert.False(Active("Painel/Image"));
        Answer("TextAnswers/A3");
        Do("click Question/Next");
        // The mixed answer whose image failed keeps no sprite, while its neighbour loads quarto.
        Assert.Equal((null, "quarto"), (Get<Image>("MixedAnswers/A1/Image").sprite, Get<Image>("MixedAnswers/A2/Image").sprite.name));

        Start();
        // The lesson two subjects back opens with a question that has only an image and no text.
        StartLesson(backs: 2);
        Assert.False(Active("Question/QuestionText"));
        Assert.Equal("inteiro", Get<Image>("Painel/Image").sprite.name);
        Answer("TextAnswers/A1");
        Do("click Question/Next");
        Assert.Contains("QuestionText \"Quanto é 7 x 8?\"", Panel("Question"));
    }
}
