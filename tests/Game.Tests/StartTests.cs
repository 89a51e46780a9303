/*
 * Covers startup and login from the title screen: the update check, the login field, what shows
 * when the web service is down, image loading being run a second time, the returning pupil's menu,
 * the scrolling background and the pressed state of the menu buttons. Each test starts a Game with
 * options for version and server state, drives it through the Game helpers, and checks active
 * objects, panel text and logged output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game;

public class StartTests
{
    [Fact]
    public void ANewerVersionReplacesTheLoginWithTheUpdatePanel()
    {
        // A version of "2" makes the game think a newer build exists, so the update panel appears
        // instead of the login panel.
        using var game = new Game(version: "2");
        Wait(() => Active("Update/Download"));
        Assert.False(Active("Canvas/Login"));
        // Log captures what the click writes, and the download button is expected to log an
        // OpenURL call.
        Assert.Contains("OpenURL https://updates.example/", Log(() => Do("click Update/Download")));
        Do("click Update/Quit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void EnterWithAnEmptyFieldDoesNothingAndAnUnknownNumberShowsTheError()
    {
        using var game = new Game();
        // Types an empty value; pressing Return must neither show the error nor start loading.
        Do("type InputField ");
        Do("key Return");
        Frames(10);
        Assert.True(Active("Login/Enter"));
        Assert.False(Active("Canvas/Error") || Active("Canvas/Loading"));
        Do("type InputField 9999");
        Do("key Return", () => Active("Error/Close"));
        Do("click Error/Close");
        Assert.False(Active("Canvas/Error"));
        Assert.True(Active("Login/Enter"));
        Do("type InputField 1002");
        Do("key Return", () => Active("Menu/Play") && !Active("Canvas/Loading"));
    }

    [Fact]
    public void WithTheWebServiceDownTheConnectionErrorShows()
    {
        Game game = null;
        // The game is created inside Log so that everything written during startup is captured,
        // and the using declaration on the next line still disposes it.
        string log = Log(() => { game = new Game(serverUp: false); Frames(2); });
        using var _ = game;
        Assert.DoesNotContain("Exception", log);
        Do("click ConnectionError/Close");
        Assert.False(Active("Canvas/ConnectionError"));
        Do("type InputField 1002");
        // With the service down, a normal login attempt also ends in the connection error.
        Do("click Login/Enter", () => Active("ConnectionError/Close"));
        Do("click ConnectionError/Close");
        // The revision panel and the tutorial log in again without the connection check.
        Assert.DoesNotContain("Exception", Log(() => { Manager.Login(); Wait(() => Active("ConnectionError/Close") && !Active("Canvas/Loading")); Frames(2); }));
        Assert.True(Active("Login/Enter"));
    }

    [Fact]
    public void ASecondImageLoadFinishesWhenAllIsCachedOrWhenANewPathIsListedTwice()
    {
        using var game = new Game();
        Login("1002");
        // Fetches a raw reply from the web service so that the test can feed the same data
        // straight to the image loader.
        string Web(string f) => new System.Net.Http.HttpClient().GetStringAsync("http://quizgame.example/webservice/index.php?f=" + f).Result;
        string images = Web("getitemimg");
        // The second pass appends one path twice after "~" separators, so it loads a new path next
        // to an all-cached list.
        foreach (var list in new[] { images, images + "~elementos/errado~elementos/errado" })
        {
            // The menu is hidden first so that its coming back marks the end of this load.
            Manager.menupanel.SetActive(false);
            var load = Get<ImageLoader>("Manager").LoadImagesAsync(list, Manager, Web("tryconnect&n=1002"));
            Wait(() => load.IsCompleted && Active("Menu/Play") && !Active("Canvas/Loading"));
        }
        // The path that was listed twice ends up as a single dictionary entry named after its last
        // segment.
        Assert.Equal("errado", Manager.itens["elementos/errado"].name);
    }

    [Fact]
    public void TheReturningPupilGetsTheMenuWithTheAvatarAndTheLessons()
    {
        using var game = new Game();
        var loaded = new List<float>();
        Do("type InputField 1002");
        Do("click Login/Enter", () =>
        {
            // Slider values are sampled on every poll while loading is shown, to prove the bar
            // moves through values between 0 and 1.
            if (Active("Canvas/Loading")) loaded.Add(Get<Slider>("Loading/Slider").value);
            return Active("Menu/Play") && !Active("Canvas/Loading");
        });
        Assert.Contains(loaded, v => v > 0 && v < 1);
        string menu = Panel("Menu");
        foreach (var shown in new[] { "Torso sprite=camisa-02", "Head sprite=cabelo-02", "Shoes sprite=tenis-02", "Face sprite=rosto-02 color=(0.384,0.247,0.165,255)",
            "Eyes sprite=rosto-02p color=(0.275,0.627,0.314,255)", "Body sprite=none color=(0.549,0.353,0.235,255)",
            "Name \"Bruno Lima\"", "Level \"Nível 2\"", "Grade \"6º Ano\"", "XP slider=0.75" })
            Assert.Contains(shown, menu);
        // Lesson entries are the "Lessons" children of the tabs panel, and each one's first child
        // holds the button text that is checked in order.
        var lessons = Find("Manager").GetComponent<Clothes_>().tabspannel.transform.Cast<Transform>().Where(t => t.name == "Lessons").ToList();
        Assert.Equal(new[] { "Frações", "Leitura", "Rumo a Pelnoto", "Avaliação" }, lessons.Select(l => l.GetChild(0).GetComponent<LessonButton>().buttontext.text));
        var shoes = Find("Manager").GetComponent<ClothesInventory>().shoes.cloths;
        Assert.Equal(new[] { "tenis-01", "tenis-02", "tenis-03" }, shoes.Select(c => c.name));
        // Every shoe item carries the sprite of the same name.
        Assert.All(shoes, c => Assert.Equal(c.name, c.sprite.name));
    }

    [Fact]
    public void BackgroundCameraPlayButtonAndPressedMenuButtons()
    {
        using var game = new Game();
        Frames(60);
        var layers = Enumerable.Range(0, 3).Select(i => Get<RawImage>("Layer" + i).uvRect.x).ToArray();
        // After sixty frames the three background layers have scrolled 15 : 5 : 1, each one at its
        // own speed.
        Assert.Equal(15, layers[0] / layers[2], 0.001);
        Assert.Equal(5, layers[1] / layers[2], 0.001);
        Assert.True(layers[2] > 0);
        Frames(60);
        // The slowest layer keeps moving as more frames pass.
        Assert.True(Get<RawImage>("Layer2").uvRect.x > layers[2]);

        Do("resize 1024 768");
        // The camera rect uses the same 4:3 letterbox values that CameraScript gets in
        // ScriptTests.
        Assert.Contains("Main Camera rect=(0,0.125,1,0.75)", Shown);

        Login("1002");
        var button = Find("Menu/Custom");
        var text = button.transform.GetChild(0).GetComponent<RectTransform>();
        var data = new PointerEventData();
        // While the button is pressed its label sits 5 lower; leaving the button lifts it, coming
        // back while still pressed lowers it again, and releasing lifts it.
        Do("press Menu/Custom");
        Assert.Equal(-5f, text.anchoredPosition.y);
        Player.Send<IPointerExitHandler>(button, h => h.OnPointerExit(data));
        Assert.Equal(5f, text.anchoredPosition.y);
        Player.Send<IPointerEnterHandler>(button, h => h.OnPointerEnter(data));
        Assert.Equal(-5f, text.anchoredPosition.y);
        Player.Send<IPointerUpHandler>(button, h => h.OnPointerUp(data));
        Assert.Equal(5f, text.anchoredPosition.y);
        Do("click Menu/Play", () => Active("Galaxy/Play"));
        Assert.Equal(1051f, Find("Galaxy/Play").transform.position.x, 1);
    }
}
