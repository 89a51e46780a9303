// The Demo scene: the colour-picker asset's demo and the two helpers that no game panel holds
// (CropTest, Pages), built in code as the editor's scene file would hold them.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class DemoScene
{
    public static void Build()
    {
        Player.BeginScene();
        var prefabs = new GameObject("Prefabs").Inactive();
        var dot = UI("Dot", prefabs, typeof(Image));

        var camera = new GameObject("Main Camera", typeof(Camera), typeof(CameraBgColor));
        camera.Get<Camera>().backgroundColor = new Color(0.2f, 0.3f, 0.5f);
        var cube = new GameObject("Object", typeof(MeshRenderer), typeof(ObjectColor));
        cube.Get<MeshRenderer>().sharedMaterial = Resources.Load<Material>("planets/Sci");
        var particles = new GameObject("Particles", typeof(ParticleSystem), typeof(Renderer), typeof(PSColor));
        particles.Get<Renderer>().sharedMaterial = Resources.Load<Material>("planets/atm1");
        Picker("CameraPicker", camera, 2);
        Picker("ObjectPicker", cube, 0);
        Picker("ParticlesPicker", particles, 1);
        new GameObject("GUIOrder", typeof(DrawGUIOrderColorPicker));
        new GameObject("Credits", typeof(DemoGUI_ColorPickerDemo));

        var canvas = UI("Canvas", null);
        var crop = UI("Crop", canvas, typeof(Image), typeof(CropTest));
        Wire(crop.Get<CropTest>(), "img", crop);
        // Pages: a row three pages wide in a viewport one page wide.
        var viewport = UI("Pages", canvas);
        viewport.Get<RectTransform>().sizeDelta = new Vector2(640, 360);
        var row = UI("Row", viewport, typeof(Pages));
        row.Get<RectTransform>().sizeDelta = new Vector2(1920, 360);
        for (int i = 1; i <= 3; i++) Label("Page" + i, row, "Página " + i);
        Wire(row.Get<Pages>(), "maxTime", 0.3f, "dot", dot, "dotsList", UI("Dots", canvas), "back", Button("Back", canvas, "<"), "next", Button("Next", canvas, ">"));
        Player.EndScene();
    }

    static void Picker(string name, GameObject receiver, int drawOrder)
    {
        var picker = new GameObject(name, typeof(ColorPicker)).Get<ColorPicker>();
        picker.receiver = receiver;
        picker.drawOrder = drawOrder;
    }
}
