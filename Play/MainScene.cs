// The Main scene, built in code as the editor's scene file would hold it: every game script of
// src/ on the objects that its fields, Find and GetComponent calls name.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Builds every object of the Main scene, then hands each one to the script fields that use it;
/// Wire takes a script followed by field name and value pairs. Shared objects such as clo and the
/// planets are made first. The last Wire on clo runs only once every panel it names exists.
/// </summary>
public static class MainScene
{
    // The avatar's layers, bottom to top, and the names that the manager and the two previews give them.
    static readonly string[] avatarParts = { "Body", "Shadows", "Tracado", "Face", "Eyes", "Mask", "Torso", "Legs", "Shoes", "Head" };
    /// <summary>
    /// These two arrays are read by the same index as avatarParts, so all three must keep the same
    /// length and order; for example, index 7 puts the Legs image into the manager's field l and
    /// into the previews' field pants.
    /// </summary>
    static readonly string[] managerFields = { "b", "shadows", "tracado", "f", "e", "m", "t", "l", "s", "h" };
    static readonly string[] previewFields = { "body", "shadow", "tracado", "face", "eyes", "mask", "torso", "pants", "shoes", "head" };

    public static void Build()
    {
        // BeginScene here and EndScene at the end of this method bracket the span in which every
        // object below is created and wired.
        Player.BeginScene();
        Sprite tick = Resources.Load<Sprite>("elementos/certo"), cross = Resources.Load<Sprite>("elementos/errado");

        // The templates live under this inactive root, so they stay hidden; scripts get them only
        // through fields such as ButtonPrefab, Prefab_Button, AchievementPrefab and bizu.
        var prefabs = new GameObject("Prefabs").Inactive();
        var itemButton = UI("ItemButton", prefabs, typeof(Image), typeof(Button), typeof(ItemButton));
        Label("ID", itemButton, "");
        UI("Image", itemButton, typeof(Image));
        UI("Skin", itemButton, typeof(Image));
        var lessonButton = UI("LessonButton", prefabs, typeof(Image), typeof(Button), typeof(LessonButton));
        UI("Text", lessonButton, typeof(Text));
        // This one template serves both AchievementScript and AchievementPopUP.
        var achievementButton = UI("AchievementButton", prefabs, typeof(Image), typeof(Button), typeof(AchievementButton), typeof(AnimDelay), typeof(Animator));
        Wire(achievementButton.Get<AchievementButton>(), "img", UI("Image", achievementButton, typeof(Image)),
            "title", UI("Title", achievementButton, typeof(Text)), "desc", UI("Desc", achievementButton, typeof(Text)));
        var marker = UI("Marker", prefabs, typeof(Image));
        Label("Number", marker, "").Inactive();

        // This is the only Camera created, so Camera.main, which in this program returns the first
        // Camera on an active object, finds it.
        new GameObject("Main Camera", typeof(Camera), typeof(CameraScript));
        // The manager is made before the panels because nearly every panel script takes it as clo;
        // clo's own panel fields are filled only at the end.
        var clo = new GameObject("Manager", typeof(Clothes_), typeof(ImageLoader), typeof(ClothesInventory), typeof(AudioSource)).Get<Clothes_>();
        // Planet goes to GalaxyPanel, QuestionFrontEnd and RevisionPanel; LessonPlanet goes only
        // to QuestionFrontEnd, as planetao2.
        GameObject planet = Planet("Planet"), lessonPlanet = Planet("LessonPlanet");
        // Canvas children are created in the order they stack, with later siblings drawn over
        // earlier ones, so Background lies beneath every panel and Loading, made last, lies above
        // them.
        var canvas = UI("Canvas", null);

        var background = UI("Background", canvas, typeof(BGFlow));
        Wire(background.Get<BGFlow>(), "speedX", 0.01f, "speedY", 0.002f);
        for (int i = 0; i < 3; i++) Wire(UI("Layer" + i, background, typeof(RawImage), typeof(GetBGFlow)).Get<GetBGFlow>(), "layer", i);

        var login = UI("Login", canvas);
        var field = UI("InputField", login, typeof(TMP_InputField));
        var enter = Button("Enter", login, "Entrar");

        // The menu is drawn over the custom panel, which every login refreshes (and so shows).
        var custom = UI("Custom", canvas, typeof(CustomPanel), typeof(AudioSource)).Inactive();
        var menu = UI("Menu", canvas, typeof(MenuPanel)).Inactive();
        // These ten images go into Clothes_ itself (fields b to h), not into MenuPanel.
        Avatar(UI("Avatar", menu), clo, managerFields);
        Wire(clo, "txt", Label("Name", menu, ""), "lvltxt", Label("Level", menu, ""), "serietxt", Label("Grade", menu, ""), "xpslider", UI("XP", menu, typeof(Slider)));
        Wire(menu.Get<MenuPanel>(), "clo", clo, "play", Button("Play", menu, "Jogar", typeof(BtnTxtFix)), "custom", Button("Custom", menu, "Personalizar", typeof(BtnTxtFix)),
            "achieves", Button("Achievements", menu, "Conquistas", typeof(BtnTxtFix)), "quit", Button("Quit", menu, "Sair", typeof(BtnTxtFix)));

        var galaxy = UI("Galaxy", canvas, typeof(GalaxyPanel)).Inactive();
        var tabs = UI("Tabs", canvas).Inactive();
        // Each subject's lesson grid is shown only when its planet is played.
        var lessons = UI("Lessons", tabs).Inactive();
        // planetao and animator both get the Planet object. BackToPlanets is a child of Tabs, not
        // of Galaxy, so it is visible with the lesson tabs while still being one of GalaxyPanel's
        // fields.
        Wire(galaxy.Get<GalaxyPanel>(), "planetao", planet, "animator", planet, "Prefab_Button", lessonButton, "planetName", Label("PlanetName", galaxy, ""),
            "back", Button("Back", galaxy, "<"), "forward", Button("Forward", galaxy, ">"), "play", Button("Play", galaxy, "Jogar", typeof(PosFix)),
            "returntomenu", Button("Menu", galaxy, "Menu"), "returntoplanets", Button("BackToPlanets", tabs, "Planetas"));

        var question = UI("Question", canvas, typeof(QuestionFrontEnd), typeof(AudioSource)).Inactive();
        var qfe = question.Get<QuestionFrontEnd>();
        var questionImage = UI("Image", UI("Painel", question), typeof(Image), typeof(ImgZoom));
        // The question's text is shown only where the label already holds some.
        var questionText = Label("QuestionText", question, "?");
        var minimi = UI("Minimi", UI("SideBar", question), typeof(MinimeQuestion));
        Avatar(minimi, minimi.Get<MinimeQuestion>(), previewFields);
        Wire(minimi.Get<MinimeQuestion>(), "clo", clo, "userName", Label("Name", minimi, ""), "serie", Label("Grade", minimi, ""));
        // Answers builds three hidden panels, one for each kindof value (alltext, allimages,
        // mixed), each with four answer buttons and a reference back to qfe.
        Wire(qfe, "planetao", planet, "planetao2", lessonPlanet, "clo", clo, "questiontext", questionText, "correct", tick, "wrong", cross,
            "xpslider", UI("XP", question, typeof(Slider)), "lvlTxt", Label("Level", question, ""),
            "TextInterface", Answers("TextAnswers", "alltext", question, qfe), "imageInterface", Answers("ImageAnswers", "allimages", question, qfe),
            "mixedInterface", Answers("MixedAnswers", "mixed", question, qfe), "btnNext", Button("Next", question, "Próxima"));
        // The Next button hides the answer panels, so that Refresh shows only the next question's one.
        var next = qfe.btnNext.GetComponent<Button>().onClick;
        // qfe.btnNext is read back from the field, so this must follow the Wire above. foreach
        // gives each lambda its own panel, and UnityEvent.Invoke calls listeners in the order they
        // were added, so all three panels are hidden before NextQuestion runs.
        foreach (var panel in new[] { qfe.TextInterface, qfe.imageInterface, qfe.mixedInterface }) next.AddListener(() => panel.SetActive(false));
        next.AddListener(qfe.NextQuestion);
        var zoom = UI("Zoom", question, typeof(Image), typeof(ImgZoom)).Inactive();
        UI("Image", zoom, typeof(Image));
        // Zoom is an ImgZoom with isPanel set and zoomPanel pointing at itself; the question
        // image's ImgZoom is pointed at the same hidden overlay.
        Wire(zoom.Get<ImgZoom>(), "zoomPanel", zoom, "isPanel", true);
        Wire(questionImage.Get<ImgZoom>(), "zoomPanel", zoom);

        var revision = UI("Revision", canvas, typeof(RevisionPanel)).Inactive();
        Wire(revision.Get<RevisionPanel>(), "clo", clo, "planetao", planet, "bizu", marker, "scerto", tick, "serrado", cross,
            "winlose", Label("Passed", revision, "Parabéns, você passou!").Inactive(), "winlose2", Label("Failed", revision, "Não foi desta vez").Inactive(),
            "PPG", UI("Markers", revision), "mypanel", UI("Panel", revision), "redo", Button("Redo", revision, "Refazer"), "menu", Button("Menu", revision, "Menu"));

        var preview = UI("Avatar", custom, typeof(Animator));
        var customPanel = custom.Get<CustomPanel>();
        Avatar(preview, customPanel, previewFields);
        var colors = UI("Colors", custom).Inactive();
        var colorGrid = UI("Grid", UI("Viewport", colors));
        // Grid is the local function below, which can be called before its declaration; only
        // TorsoItems starts shown. The shoes grid goes into bodypannel, and the SkinTab button has
        // no grid of its own.
        Wire(customPanel, "clo", clo, "ButtonPrefab", itemButton, "name", Label("Name", custom, ""), "displayAnim", preview, "audioSource", custom,
            "troncob", Button("TorsoTab", custom, "Camisas"), "legsb", Button("LegsTab", custom, "Calças"), "shoesb", Button("ShoesTab", custom, "Sapatos"),
            "headb", Button("HeadTab", custom, "Cabelos"), "faceb", Button("FaceTab", custom, "Rostos"), "eyesb", Button("EyesTab", custom, "Olhos"), "skin", Button("SkinTab", custom, "Pele"),
            "torsopannel", Grid("TorsoItems", true), "legspannel", Grid("LegsItems", false), "bodypannel", Grid("ShoesItems", false),
            "headpannel", Grid("HeadItems", false), "facepannel", Grid("FaceItems", false), "back", Button("Back", custom, "Voltar"),
            "ColorsBIGPANNEL", colors, "colortext", Label("Title", colors, ""), "colorpannel", colorGrid, "backcolor", Button("Back", colors, "Voltar"));

        // Each grid sits two levels below the object that is shown or hidden.
        GameObject Grid(string name, bool shown)
        {
            var scroll = UI(name, custom);
            if (!shown) scroll.SetActive(false);
            // For example, Grid("LegsItems", false) builds a hidden LegsItems holding Viewport
            // holding Grid, and legspannel receives that innermost Grid.
            return UI("Grid", UI("Viewport", scroll));
        }

        var achievements = UI("Achievements", canvas).Inactive();
        Wire(UI("PANEL", achievements, typeof(AchievementScript)).Get<AchievementScript>(), "clo", clo, "ButtonPrefab", achievementButton,
            "butao", Button("Close", achievements, "Fechar"));

        var tutorial = UI("Tutorial", canvas, typeof(Tutorial), typeof(Image), typeof(AudioSource)).Inactive();
        var pages = UI("Pages", tutorial);
        Label("Page1", pages, "Bem-vindo! Voe até o planeta de cada matéria e responda às lições.");
        Label("Page2", pages, "Cada resposta certa vale pontos: acerte <frac>1:2</frac> das perguntas e você já fez metade do caminho.").AddComponent<FractionConverter>();
        Label("Page3", pages, "Suba de nível para ganhar roupas novas e conquistas!");
        var dots = UI("Dots", tutorial);
        for (int i = 1; i <= 3; i++) UI("Dot" + i, dots, typeof(Image));
        Wire(tutorial.Get<Tutorial>(), "clo", clo, "lerpMax", 0.3f, "tutorialPanel", pages, "dotsPanel", dots,
            "back", Button("Back", tutorial, "<"), "fowards", Button("Forward", tutorial, ">"));

        // Only the Planet object gets these fields; the Win and Lose images are canvas children
        // that start hidden. Its cloud field was already set inside Planet.
        Wire(planet.Get<planet>(), "galaxyPanel", galaxy, "w", UI("Win", canvas, typeof(Image)).Inactive(), "l", UI("Lose", canvas, typeof(Image)).Inactive());

        var error = UI("Error", canvas).Inactive();
        Label("Text", error, "Matrícula não encontrada");
        var connectionError = UI("ConnectionError", canvas).Inactive();
        Label("Text", connectionError, "Sem conexão com o servidor");
        // The connection error panel and the popup close through an Enable component, while the
        // login error's Close button is instead handed to clo as closeError.
        Button("Close", connectionError, "Fechar", typeof(Enable));
        var update = UI("Update", canvas).Inactive();
        Label("Text", update, "Há uma nova versão do jogo");
        Button("Download", update, "Baixar", typeof(Updater));
        Button("Quit", update, "Sair", typeof(Exit));

        var popup = UI("AchievementPopUp", canvas, typeof(AchievementPopUP), typeof(BtnOrderFix)).Inactive();
        Label("Title", popup, "Novidades!");
        Wire(popup.Get<AchievementPopUP>(), "clo", clo, "AchievementPrefab", achievementButton, "ItemPrefab", itemButton, "list", UI("List", popup));
        Button("Close", popup, "Fechar", typeof(Enable));

        var loading = UI("Loading", canvas, typeof(Loading)).Inactive();
        Wire(loading.Get<Loading>(), "loadingBar", UI("Slider", loading, typeof(Slider)));

        // This call runs last because it names every panel built above; each panel object goes to
        // the clo field named just before it.
        Wire(clo, "loadfield", field, "loadbutton", enter, "closeError", Button("Close", error, "Fechar"), "loginpannel", login, "menupanel", menu,
            "galaxypanel", galaxy, "tabspannel", tabs, "buttonpannel", lessons, "QFE", question, "revisionpanel", revision, "custompanel", custom,
            "colorpannel", colorGrid, "achievespannel", achievements, "achievespopup", popup, "tutorialpannel", tutorial, "errorpanel", error,
            "connectionerrorpanel", connectionError, "updatePanel", update, "loadingpanel", loading);
        Player.EndScene();
    }

    static void Avatar(GameObject parent, object script, string[] fields)
    {
        // The ten layer images are created in avatarParts order, so Body is the first sibling,
        // drawn under the rest, and Head is the last. fields must hold at least ten names, or
        // indexing it throws.
        for (int i = 0; i < avatarParts.Length; i++) Wire(script, fields[i], UI(avatarParts[i], parent, typeof(Image)));
    }

    // A planet with its atmosphere and cloud; the animator's swipe ends call back as the clip's events did.
    static GameObject Planet(string name)
    {
        var go = new GameObject(name, typeof(MeshRenderer), typeof(Animator), typeof(planet));
        var placeholder = new GameObject("placeholder");
        placeholder.transform.SetParent(go.transform);
        new GameObject("atm", typeof(MeshRenderer)).transform.SetParent(placeholder.transform);
        var cloud = new GameObject("Cloud");
        cloud.transform.SetParent(go.transform);
        Wire(go.Get<planet>(), "cloud", cloud);
        foreach (var swipe in new[] { "LeftSwipe", "RightSwipe" })
        {
            // With this program's Animator, setting LeftSwipe or RightSwipe from false to true
            // queues both messages, in this order, for every MonoBehaviour on the planet: set true
            // at time 2.0, and once Time.time reaches 2.5 the Animator's Update sends EndSwipeAnim
            // and then FinishAnim with the swipe's name. Setting the bool true again while it is
            // already true queues nothing.
            go.Get<Animator>().AddEvent(swipe, 0.5f, "EndSwipeAnim");
            go.Get<Animator>().AddEvent(swipe, 0.5f, "FinishAnim", swipe);
        }
        return go;
    }

    static GameObject Answers(string name, string kind, GameObject parent, QuestionFrontEnd qfe)
    {
        var panel = UI(name, parent, typeof(GenericQuestionInterf)).Inactive();
        Wire(panel.Get<GenericQuestionInterf>(), "kindof", kind, "qfe", qfe);
        for (int i = 1; i <= 4; i++)
        {
            var answer = UI("A" + i, panel, typeof(Image), typeof(Button));
            UI("Image", answer, typeof(Image)).Inactive();
            // Every answer's Image child starts hidden; the text label stays active except in the
            // allimages panel, so alltext and mixed answers show text.
            Label("TMP_Text", answer, "").SetActive(kind != "allimages");
            Wire(panel.Get<GenericQuestionInterf>(), "r" + i, answer);
        }
        return panel;
    }
}
