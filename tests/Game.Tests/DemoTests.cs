/*
 * Drives the demo scene through the text commands Player.Execute reads, then checks the
 * components' state and the screen text in Player.Show's layout. There, each line starting with
 * "gui label" is a label drawn by OnGUI in the last frame. So a colour set by a gui command shows
 * in a label only after another frame has run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class DemoTests
{
    [Fact]
    public void EachColourPickerStartsAtItsReceiversColourAndSetsIt()
    {
        using var game = new Game(demo: true);
        var labels = Shown.Split('\n').Where(l => l.StartsWith("gui label")).ToList();
        Assert.Equal(new[] { "gui label: CameraPicker: 0.2,0.3,0.5", "gui label: ParticlesPicker: 1,1,1", "gui label: ObjectPicker: 1,1,1",
            "gui label: Copyright (C) Jane Sample", "gui label: Website http://colorpicker.example" }, labels);

        Do("gui CameraPicker green");
        Assert.Equal(new Color(0, 1, 0), Get<Camera>("Main Camera").backgroundColor);
        Do("gui ObjectPicker red");
        var cube = Get<Renderer>("Object");
        Assert.Equal(new Color(1, 0, 0), cube.material.color);
        // Setting the object's colour through material gives the renderer its own material
        // instance, so the shared material stays white.
        Assert.NotSame(cube.sharedMaterial, cube.material);
        Assert.Equal(Color.white, cube.sharedMaterial.color);
        Do("gui ParticlesPicker blue");
        Assert.Contains("Particles material=atm1 _TintColor=(0,0,1,1)", Shown);
        // The label is drawn by OnGUI, so the new red reaches it only after one more frame.
        Frames(1);
        Assert.Contains("gui label: ObjectPicker: 1,0,0", Shown);
    }

    [Fact]
    public void CropTestKeepsTheRowsThatHoldAnOpaquePixel()
    {
        using var game = new Game(demo: true);
        // Rect (0, 8, 64, 16) keeps all 64 columns and rows 8 to 23.
        Assert.Equal(new Rect(0, 8, 64, 16), Get<Image>("Canvas/Crop").sprite.rect);
    }

    [Fact]
    public void PagesSlideOnePageWidthWithDotsAndButtonsFollowing()
    {
        using var game = new Game(demo: true);
        Frames(15);
        var row = Get<RectTransform>("Pages/Row");
        // A white dot marks a page not shown and any other colour the current page, so "*oo" means
        // the first of three pages is shown.
        string Dots() => string.Concat(Find("Canvas/Dots").transform.Cast<Transform>().Select(d => d.GetComponent<Image>().color == Color.white ? "o" : "*"));
        Assert.Equal("*oo", Dots());
        Assert.False(Active("Canvas/Back"));
        Do("click Canvas/Next");
        Frames(9);
        // Nine frames after the click the row is midway through its slide, and by nineteen it
        // rests one page width, 640, to the left.
        Assert.True(row.anchoredPosition.x < 0 && row.anchoredPosition.x > -640);
        Frames(10);
        Assert.Equal((-640f, "o*o"), (row.anchoredPosition.x, Dots()));
        Assert.True(Active("Canvas/Back") && Active("Canvas/Next"));
        Do("click Canvas/Next");
        Frames(20);
        Assert.Equal((-1280f, "oo*"), (row.anchoredPosition.x, Dots()));
        Assert.False(Active("Canvas/Next"));
        Do("click Canvas/Back");
        Frames(20);
        Assert.Equal((-640f, "o*o"), (row.anchoredPosition.x, Dots()));

        row.GetComponent<Pages>().Refresh();
        Assert.Equal((0f, "*oo"), (row.anchoredPosition.x, Dots()));
        Assert.False(Active("Canvas/Back"));
        Do("click Canvas/Next");
        Frames(20);
        Assert.Equal((-640f, "o*o"), (row.anchoredPosition.x, Dots()));
    }
}
