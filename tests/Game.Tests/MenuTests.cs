/*
 * Drives the running game through its menus with the statically imported Game helpers: each test
 * creates a Game inside using, logs a pupil in by number, then clicks, waits and asserts on active
 * objects, colours, sprites and panel text. Do issues a command and can take a condition to wait
 * for, Wait polls a condition and Frames advances the game. Every test waits for "Canvas/Loading"
 * to go inactive before asserting, because panels are filled in after the web replies arrive.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests
{
    /// <summary>
    /// Reads the colour of the numbered page dot, so the tests can check which tutorial page is
    /// marked as current.
    /// </summary>
    static Color Dot(int i) => Get<Image>("Dots/Dot" + i).color;
    /// <summary>
    /// The marker colour of the current dot, written as 0–255 components divided by 255 because
    /// Unity colours run from 0 to 1.
    /// </summary>
    static readonly Color green = new(148f / 255f, 221f / 255f, 64f / 255f, 1);

    [Fact]
    public void TheNewPupilsTutorialEndsInALoginAsAReturningPupil()
    {
        using var game = new Game();
        // The second argument is passed to Login along with the number, and this test then steps
        // the tutorial page by page from the first.
        Login("1001", "Tutorial/Forward");
        Frames(2);
        // The page text must already be converted to the stacked fraction markup that ScriptTests
        // checks for the same input shape.
        Assert.Contains("<voffset=-0.5em><size=72><sup>1<space=-1em>_<space=-1em></sup><sub>2</sub>", Get<TMPro.TMP_Text>("Pages/Page2").text);
        Assert.False(Active("Tutorial/Back"));
        // Only the RGB parts are compared, so the alpha of the dot does not affect the check.
        Assert.Equal((green.r, green.g, green.b), (Dot(1).r, Dot(1).g, Dot(1).b));
        Do("click Tutorial/Forward");
        // Thirty frames give the page slide time to finish before the position of the page strip
        // is read.
        Frames(30);
        Assert.True(Active("Tutorial/Back"));
        Assert.Equal((Color.white, green), (Dot(1), Dot(2)));
        // The last argument makes the comparison round both values to two decimals.
        Assert.Equal(-1560.8f - 780.3809f, Find("Tutorial/Pages").transform.localPosition.x, 2);
        Do("click Tutorial/Back");
        Assert.False(Active("Tutorial/Back"));
        Assert.Equal((green, Color.white), (Dot(1), Dot(2)));
        Do("click Tutorial/Forward");
        Do("click Tutorial/Forward");
        Assert.Equal(green, Dot(3));
        Do("click Tutorial/Forward");
        // Going forward from the third page closes the tutorial instead of showing another page.
        Assert.False(Active("Canvas/Tutorial"));
        // The tutorial is over only once the returning pupil's menu holds four lesson entries and
        // loading has ended.
        Wait(() => Manager.tabspannel.transform.Cast<Transform>().Count(t => t.name == "Lessons") == 4 && !Active("Canvas/Loading"));
        Assert.False(Active("Canvas/Tutorial"));
        Assert.Contains("Name \"Ana Souza\"", Panel("Menu"));
    }

    [Fact]
    public void TheMenuOpensEachPanelAndQuits()
    {
        using var game = new Game();
        Login("1002");
        // Each tuple names the menu button, an object that only exists while the opened panel is
        // showing, and the button that returns to the menu.
        foreach (var (button, panel, back) in new[] { ("Custom", "Custom/TorsoTab", "Custom/Back"), ("Achievements", "PANEL/AchievementButton", "Achievements/Close"), ("Play", "Galaxy/Play", "Galaxy/Menu") })
        {
            Do("click Menu/" + button, () => Active(panel) && !Active("Canvas/Loading"));
            Assert.False(Active("Canvas/Menu"));
            Do("click " + back);
            Assert.True(Active("Menu/Play"));
            Assert.False(Active(panel));
        }
        Do("click Menu/Quit");
        // Application.quitting is read after the Quit click to confirm the game asked to exit.
        Assert.True(Application.quitting);
    }

    /// <summary>
    /// Builds an opaque colour from 0–255 components scaled by shade; for example Rgb(120, 72, 40,
    /// 0.7f) gives 84/255, 50.4/255 and 28/255.
    /// </summary>
    static Color Rgb(int r, int g, int b, float shade = 1) => new(r * shade / 255, g * shade / 255, b * shade / 255, 1);

    [Fact]
    public void TheAvatarIsDressedAndColouredAndKeptForTheNextLogin()
    {
        using var game = new Game();
        Login("1002");
        Do("click Menu/Custom");
        var torso = Find("TorsoItems/Viewport/Grid").transform.Cast<Transform>().ToList();
        Assert.Equal(new[] { true, true, false }, torso.Select(t => t.GetComponent<Button>().interactable));
        Assert.Equal(Color.black, torso[2].Find("Image").GetComponent<Image>().color);
        Assert.False(Active("LegsItems/Viewport/Grid"));
        Do("click LegsTab");
        Assert.True(Active("LegsItems/Viewport/Grid") && !Active("TorsoItems/Viewport/Grid"));
        // The chosen tab is tinted with its own highlight colour, so the next line checks it
        // differs from the tab that was left.
        Assert.Equal(new Color(1.0f, 0.9843137f, 0.45882353f), Get<Image>("LegsTab").color);
        Assert.NotEqual(Get<Image>("LegsTab").color, Get<Image>("TorsoTab").color);

        Do("click TorsoTab");
        Do("click TorsoItems/Viewport/Grid/ItemButton");
        Assert.Equal(("camisa-01", "camisa-01"), (Get<Image>("Custom/Avatar/Torso").sprite.name, Manager.t.sprite.name));
        // Clicking the locked third item must leave the torso sprite as it was.
        Do("click TorsoItems/Viewport/Grid/ItemButton#3");
        Assert.Equal("camisa-01", Get<Image>("Custom/Avatar/Torso").sprite.name);
        Do("click EyesTab");
        Assert.Equal("Olhos", Get<TMPro.TMP_Text>("Colors/Title").text);
        Do("click Colors/Viewport/Grid/ItemButton#2");
        Assert.Equal(Rgb(60, 110, 200), Get<Image>("Custom/Avatar/Eyes").color);
        Do("click SkinTab");
        Do("click Colors/Viewport/Grid/ItemButton");
        Assert.Equal(Rgb(120, 72, 40), Get<Image>("Custom/Avatar/Body").color);
        // The shadow layer uses the skin colour at 0.7 brightness.
        Assert.Equal(Rgb(120, 72, 40, 0.7f), Get<Image>("Custom/Avatar/Shadows").color);
        Do("click Colors/Back");
        Assert.True(Active("TorsoItems/Viewport/Grid"));
        // A save that fails is sent again with the next one.
        game.Network(false);
        // With the network off, leaving the editor tries to save and must end in the connection
        // error panel.
        Do("click Custom/Back", () => Active("ConnectionError/Close") && !Active("Canvas/Loading"));
        game.Network(true);
        Do("click ConnectionError/Close");
        Assert.Equal("camisa-01", Get<Image>("Menu/Avatar/Torso").sprite.name);
        Do("click Menu/Custom");
        // Opening and leaving the editor again with the network back is the next save that carries
        // the pending one.
        Do("click Custom/Back", () => Active("Menu/Play") && !Active("Canvas/Loading"));

        // Restarting and logging in with the same number shows that the choices were stored rather
        // than only held in memory.
        Start();
        Login("1002");
        string menu = Panel("Menu");
        Assert.Contains("Torso sprite=camisa-01", menu);
        // The menu avatar colours are compared with alpha forced to 1, so only their RGB is
        // checked.
        Assert.Equal((Rgb(60, 110, 200), Rgb(120, 72, 40)), (Get<Image>("Menu/Avatar/Eyes").color with { a = 1 }, Get<Image>("Menu/Avatar/Body").color with { a = 1 }));
    }

    [Fact]
    public void TheAchievementsListShowsTheAwardedOnesThenTheOthersOneByOne()
    {
        using var game = new Game();
        Login("1002");
        Do("click Menu/Achievements", () => Active("PANEL/AchievementButton") && !Active("Canvas/Loading"));
        // The buttons are taken in the order they appear under PANEL, which the next asserts pin
        // down.
        var buttons = Find("PANEL").transform.Cast<Transform>().Select(t => t.gameObject).ToList();
        Assert.Equal(new[] { "Primeira lição", "Nota máxima" }, buttons.Select(b => b.transform.Find("Title").GetComponent<Text>().text));
        Assert.Equal(new[] { true, false }, buttons.Select(b => b.GetComponent<Button>().interactable));
        Assert.Equal(new[] { Color.white, Color.black }, buttons.Select(b => b.transform.Find("Image").GetComponent<Image>().color));
        // The awarded entry has no delay and the other waits 0.15, so the list animates in one by
        // one.
        Assert.Equal(new[] { 0f, 0.15f }, buttons.Select(b => b.GetComponent<AnimDelay>().maxTimer));
        Frames(2);
        // After two frames only the first entry has started its animation; ten frames later the
        // second one has too.
        Assert.Equal(new[] { true, false }, buttons.Select(b => b.GetComponent<Animator>().GetBool("Delay")));
        Frames(10);
        Assert.True(buttons[1].GetComponent<Animator>().GetBool("Delay"));
        Do("click Achievements/Close");
        Assert.True(Active("Menu/Play") && !Active("Canvas/Achievements"));
    }

    [Fact]
    public void ASecondLoginLeavesOneListenerAButtonAndNoDoubledButtons()
    {
        using var game = new Game();
        Login("1002");
        // A second login on the same manager must not add listeners or items again.
        Manager.Login();
        Wait(() => !Active("Canvas/Loading"));
        Frames(2);
        var buttons = new[] { "Menu/Play", "Menu/Custom", "Menu/Achievements", "Menu/Quit", "Custom/TorsoTab", "Custom/LegsTab", "Custom/ShoesTab",
            "Custom/HeadTab", "Custom/FaceTab", "Custom/EyesTab", "Custom/SkinTab", "Custom/Back" };
        // Each button must carry exactly one click listener; a doubled listener would run its
        // action twice.
        Assert.All(buttons, b => Assert.Single(Get<Button>(b).onClick.listeners));
        // The face item grid and the colour panel are expected to hold these exact child counts
        // after the second login, so nothing was added a second time.
        Assert.Equal(2, Manager.custompanel.transform.Find("FaceItems/Viewport/Grid").childCount);
        Assert.Equal(5, Manager.colorpannel.transform.childCount);
    }
}
