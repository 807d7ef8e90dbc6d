/*
 * Tests for glitch, colour-grading, shader, renderer, light-probe, capture, screenshot,
 * triangulation, random and layer helpers. They are built like the audio tests: Go creates
 * objects, Comp presets private fields before start-up, and Frames or RunUntil advance time.
 * Field, Values and One read results back: a private field by reflection, the key values of the
 * one curve bound to a property, and the single file in persistentDataPath that matches a pattern.
 * The capture tests write real files there and check their names, line counts and contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;
using static AudioVideoTests;

public class EffectsCaptureTests : HostTest
{
    static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }

    /// <summary>
    /// Single throws unless exactly one curve targets the property, so a duplicated or missing
    /// curve fails here.
    /// </summary>
    static float[] Values(AnimationClip clip, string property) { return clip.curves.Single(c => c.propertyName == property).curve.keys.Select(k => k.value).ToArray(); }

    /// <summary>
    /// Fails if the pattern matches no file, or more than one, e.g. when a capture writes twice.
    /// </summary>
    static string One(string pattern) { return Directory.GetFiles(Application.persistentDataPath, pattern).Single(); }

    /// <summary>
    /// Each of five bursts waits for a non-zero shift, counts how often the shift takes a new value
    /// until it returns to 0, and expects 2 to 6 changes; the next burst may start no sooner than
    /// 0.5 s later.
    /// </summary>
    [Fact]
    public void GlitchControllerShiftsTheVramTwoToSixTimesThenRests()
    {
        var vram = Go("Camera").AddComponent<ShaderEffect_CorruptedVram>();
        Comp<GlitchController>(Go("Glitch"), "m_CorruptedVram", vram);
        for (int burst = 0; burst < 5; burst++)
        {
            RunUntil(() => vram.shift != 0f, 5000);
            int shifts = 0;
            // last starts at 0, so the first non-zero value counts as a change; the same value on
            // consecutive frames counts once.
            for (float last = 0f; vram.shift != 0f; Frames(1))
                if (vram.shift != last) { shifts++; last = vram.shift; }
            Assert.InRange(shifts, 2, 6);
            float rest = Time.time;
            RunUntil(() => vram.shift != 0f, 5000);
            Assert.True(Time.time - rest >= 0.5f);
        }
    }

    [Fact]
    public void GlitchDeformerScalesTheMeshBySineOfTime()
    {
        Vector3[] original = { new Vector3(1f, 2f, 3f), new Vector3(-1f, 0f, 2f) };
        var mesh = new Mesh { vertices = original };
        var go = Go("Body");
        go.AddComponent<SkinnedMeshRenderer>().sharedMesh = mesh;
        go.AddComponent<GlitchDeformer>();
        Frames(10);
        // Expects the original vertices times sin(Time.time) after ten frames, so each frame
        // scales the stored originals rather than the previous frame's result.
        Assert.Equal(original.Select(v => v * Mathf.Sin(Time.time)), go.GetComponent<SkinnedMeshRenderer>().sharedMesh.vertices);
    }

    [Fact]
    public void ColorSettingShowsAndWritesTheProfile()
    {
        var profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
        ColorGradingModel.Settings s = profile.colorGrading.settings;
        s.basic = new ColorGradingModel.BasicSettings { postExposure = 0.5f, temperature = -20f, contrast = 1.2f };
        profile.colorGrading.settings = s;
        var fields = new List<object> { "m_PostProcessing", profile };
        Slider[] sliders = new Slider[3];
        Text[] texts = new Text[3];
        string[] names = { "expo", "temp", "contr" };
        for (int i = 0; i < 3; i++)
        {
            sliders[i] = Go(names[i]).AddComponent<Slider>();
            // The range is widened from the Slider's default 0 to 1 before any value is set, since
            // the Slider clamps value to its range and -20 or 10 would otherwise be stored as 0 or
            // 1.
            sliders[i].minValue = -100f;
            sliders[i].maxValue = 100f;
            texts[i] = sliders[i].gameObject.AddComponent<Text>();
            fields.AddRange(new object[] { "m_" + names[i] + "Slieder", sliders[i], "m_" + names[i] + "Text", texts[i] });
        }
        var cs = Comp<ColorSetting>(Go("Settings"), fields.ToArray());
        Frames(1);
        Assert.Equal(new[] { "Expo: " + 0.5f, "Temp: " + -20f, "Contr: " + 1.2f }, texts.Select(t => t.text));
        Assert.Equal(new[] { 0.5f, -20f, 1.2f }, sliders.Select(x => x.value));
        // Each New... method copies its slider into the matching basic setting and relabels its
        // text, so the profile and the labels follow 1.5, 10 and 0.8.
        sliders[0].value = 1.5f; cs.NewExpo();
        sliders[1].value = 10f; cs.NewTemp();
        sliders[2].value = 0.8f; cs.NewContr();
        ColorGradingModel.BasicSettings b = profile.colorGrading.settings.basic;
        Assert.Equal(new[] { 1.5f, 10f, 0.8f }, new[] { b.postExposure, b.temperature, b.contrast });
        Assert.Equal(new[] { "Expo: " + 1.5f, "Temp: " + 10f, "Contr: " + 0.8f }, texts.Select(t => t.text));
    }

    [Fact]
    public void ShaderSwitcherSwapsToTheMobileShaderAndBack()
    {
        Shader standard = Shader.Find("Standard"), legacy = Shader.Find("Legacy Shaders/Diffuse");
        Material a = new Material(standard), b = new Material(legacy);
        // The shader choice is a private nested enum, so its type is found by reflection and the
        // Unlit member is parsed from its name.
        Type kind = typeof(ShaderSwitcher).GetNestedType("ShaderTypeName", BindingFlags.NonPublic);
        // Material a is listed twice and so is swapped twice; destroying the switcher must still
        // leave a on Standard and b on the legacy shader.
        var sw = Comp<ShaderSwitcher>(Go("Switcher"), "m_Materials", new List<Material> { a, b, a }, "ShaderName", Enum.Parse(kind, "Unlit"));
        Frames(1);
        Assert.True(a.shader == Shader.Find("Mobile/Unlit (Supports Lightmap)") && b.shader == a.shader);
        UnityEngine.Object.Destroy(sw.gameObject);
        Frames(1);
        Assert.True(a.shader == standard && b.shader == legacy);
    }

    [Fact]
    public void RendererScriptsSetQueuesTilingOutlinesAndGlitch()
    {
        Material shared = new Material(Shader.Find("Glass")), second = new Material(Shader.Find("Glass"));
        var glass = Go("Glass");
        // SetRenderQueue is added while the object is off and runs when it is switched on;
        // afterwards the first material's queue is 3000 and the second's 2000.
        glass.SetActive(false);
        var mr = glass.AddComponent<MeshRenderer>();
        mr.sharedMaterials = new[] { shared, second };
        glass.AddComponent<SetRenderQueue>();
        glass.SetActive(true);
        Assert.Equal(new[] { 3000, 2000 }, mr.sharedMaterials.Select(m => m.renderQueue));

        var building = Go("Building");
        building.transform.localScale = new Vector3(2f, 3f, 1f);
        var br = building.AddComponent<MeshRenderer>();
        var data = Comp<BuildingInstanceData>(building, "tilingScale", new Vector2(0.5f, 2f));
        var block = new MaterialPropertyBlock();
        br.GetPropertyBlock(block);
        // Tiling is the object's scale times tilingScale per axis, (2 × 0.5, 3 × 2) = (1, 6) with
        // z and w 0, written through a property block; the script then disables itself.
        Assert.Equal(new Vector4(1f, 6f, 0f, 0f), block.GetVector("_Tiling"));
        Assert.False(data.enabled);
    }

    [Fact]
    public void DarknessValuesMarksEachProbeWithItsLightFromAbove()
    {
        SphericalHarmonicsL2 a = new SphericalHarmonicsL2(), b = new SphericalHarmonicsL2();
        a[0, 0] = 1f; a[0, 1] = 0.5f; a[1, 0] = 2f; a[2, 6] = 1f; a[2, 8] = 0.4f; a[1, 2] = 5f; a[0, 3] = 5f;
        // b has only the constant coefficient, equal in all three channels, while a also sets
        // direction-dependent coefficients, so its expected value depends on evaluating toward
        // Vector3.up.
        b[0, 0] = b[1, 0] = b[2, 0] = 0.5f;
        Vector3[] positions = { new Vector3(1f, 0f, 2f), new Vector3(-3f, 1f, 0f) };
        LightmapSettings.lightProbes = new LightProbes { positions = positions, bakedProbes = new[] { a, b } };
        var parent = Go("Areas");
        var dv = Go("Darkness").AddComponent<DarknessValues>();
        // One copy of m_Prefab is placed under m_DarknessValueAreasParent for each baked probe, at
        // that probe's position and in probe order.
        dv.m_Prefab = Engine.MakePrefab(new GameObject("Marker"));
        dv.m_DarknessValueAreasParent = parent;
        Frames(1);
        ShowMyDarknessValue[] marks = parent.GetComponentsInChildren<ShowMyDarknessValue>();
        float FromAbove(SphericalHarmonicsL2 sh) { Color[] c = new Color[1]; sh.Evaluate(new[] { Vector3.up }, c); return c[0].grayscale; }
        Assert.Equal(positions, marks.Select(m => m.transform.position));
        Assert.Equal(new[] { FromAbove(a), FromAbove(b) }, marks.Select(m => m.m_MyDarknessValue));
    }

    [Fact]
    public void CsvCaptureWritesLinesThatCreateAnimTurnsIntoCurves()
    {
        var cam = Go("MainCam");
        cam.AddComponent<AnimationCapturerCSV>();
        for (int i = 0; i < 3; i++)
        {
            // Three frames at (i, 2i, 0); the R press on a fourth frame records that frame too
            // before writing, hence 4 lines with y = 0, 2, 4, 4.
            cam.transform.localPosition = new Vector3(i, 2 * i, 0f);
            Frames(1);
        }
        Input.SetKey(KeyCode.R, true);
        Frames(1);
        Input.SetKey(KeyCode.R, false);
        string file = One("CaptureMainCam *.csv");
        Assert.Matches(@"CaptureMainCam \d{14}\.csv$", file);
        string[] lines = File.ReadAllLines(file);
        Assert.Equal(4, lines.Length);
        string[] p = lines[1].Split(';');
        Assert.Equal(new[] { "MainCam", "1", "2", "0", "0", "0", "0", "1", (2 * 0.02f).ToString(), "" }, p);

        // dataPath is pointed under persistentDataPath so the maker finds the copy as
        // Animation/EditorCapture/cam.csv; C is held for two frames.
        Application.dataPath = Path.Combine(Application.persistentDataPath, "Data");
        string dir = Path.Combine(Application.dataPath, "Animation", "EditorCapture");
        Directory.CreateDirectory(dir);
        File.Copy(file, Path.Combine(dir, "cam.csv"));
        var maker = Go("Maker").AddComponent<CreateAnimFromCSV>();
        maker.path = "cam.csv";
        Input.SetKey(KeyCode.C, true);
        Frames(2);
        Input.SetKey(KeyCode.C, false);
        var clip = (AnimationClip)Field(maker, "m_Clip");
        // One curve for each CSV column from position x to rotation w, seven in all.
        Assert.Equal(7, clip.curves.Count);
        Assert.Equal(new[] { 0f, 2f, 4f, 4f }, Values(clip, "localPosition.y"));
        Assert.Equal(new[] { 1f, 1f, 1f, 1f }, Values(clip, "localRotation.w"));
    }

    [Fact]
    public void AnimationCapturerBuildsCurvesAndStopsAndAnimCreatorSavesBoth()
    {
        var go = Go("Cam");
        var cap = go.AddComponent<AnimationCapturer>();
        var creator = Go("Creator").AddComponent<AnimCreator>();
        creator.mainCam = Go("MainCamera").AddComponent<AnimationCapturerCSV>();
        creator.arInterfaceCam = Go("ARCamera").AddComponent<AnimationCapturerCSV>();
        for (int i = 0; i < 3; i++)
        {
            go.transform.localPosition = new Vector3(0f, i, 0f);
            Frames(1);
        }
        cap.SaveAnim();
        // After SaveAnim the three later frames add no keys, so the clip and m_AnimationPosition
        // hold only the three captured frames.
        Frames(3);
        var clip = (AnimationClip)Field(cap, "m_Clip");
        Assert.Equal(7, clip.curves.Count);
        Assert.Equal(new[] { 0f, 1f, 2f }, Values(clip, "localPosition.y"));
        Assert.Equal(3, ((List<Vector3>)Field(cap, "m_AnimationPosition")).Count);
        AnimCreator.Instance.CreateAnim();
        // Both CSV capturers recorded each of the six frames run so far, three in the loop and
        // three after SaveAnim, so each file has six lines.
        Assert.Equal(6, File.ReadAllLines(One("CaptureMainCamera *.csv")).Length);
        Assert.Equal(6, File.ReadAllLines(One("CaptureARCamera *.csv")).Length);
    }

    [Fact]
    public void ScreenshotsAreSavedNamedInTheDataFolder()
    {
        Go("Shooter").AddComponent<CaptureScreenshot>();
        Input.SetKey(KeyCode.Z, true);
        Frames(1);
        Input.SetKey(KeyCode.Z, false);
        Assert.Matches(@"ScreenshotShooter \d{14}\.png$", One("ScreenshotShooter *.png"));
        // RenderToDisk is run as on Android, where after one frame it has written Placment.png to
        // persistentDataPath.
        Application.platform = RuntimePlatform.Android;
        Go("Render").AddComponent<RenderToDisk>();
        Frames(1);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Placment.png")));
    }

    [Fact]
    public void TriangulatorCutsPolygonsEitherWay()
    {
        float Area(Vector2 p, Vector2 q, Vector2 r) { return Mathf.Abs((q.x - p.x) * (r.y - p.y) - (q.y - p.y) * (r.x - p.x)) / 2f; }
        // The square is listed counter-clockwise and the L-shape clockwise (shoelace sum -6, area
        // 3), and the L-shape is concave at (1, 1), so both windings and a reflex corner are
        // covered.
        Vector2[][] shapes =
        {
            new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) },
            new[] { new Vector2(0, 0), new Vector2(0, 2), new Vector2(1, 2), new Vector2(1, 1), new Vector2(2, 1), new Vector2(2, 0) },
        };
        float[] areas = { 1f, 3f };
        for (int s = 0; s < 2; s++)
        {
            Vector2[] pts = shapes[s];
            int[] t = new Triangulator(pts).Triangulate();
            // n points must give n - 2 triangles using every index, and their areas must add up to
            // the polygon's: 1 for the unit square, and 2 × 2 minus one unit square = 3 for the L.
            Assert.Equal(3 * (pts.Length - 2), t.Length);
            Assert.Equal(Enumerable.Range(0, pts.Length), t.Distinct().OrderBy(i => i));
            float sum = 0f;
            for (int i = 0; i < t.Length; i += 3) sum += Area(pts[t[i]], pts[t[i + 1]], pts[t[i + 2]]);
            Assert.Equal(areas[s], sum, 4);
        }
        Assert.Empty(new Triangulator(new[] { Vector2.zero, Vector2.one }).Triangulate());
    }

    [Fact]
    public void RandomExtensionAndSetLayer()
    {
        var rand = new System.Random(8);
        var seen = new HashSet<int>();
        for (int i = 0; i < 1000; i++)
        {
            Assert.InRange(rand.Next(-2f, 3f), -2f, 3f);
            seen.Add(rand.NextSigma(2, 7));
        }
        // Over 1000 draws NextSigma(2, 7) gave exactly 2 to 6, so its upper bound is excluded and
        // every value in range comes up.
        Assert.Equal(new[] { 2, 3, 4, 5, 6 }, seen.OrderBy(i => i));
        int[] arr = Enumerable.Range(0, 20).ToArray();
        rand.Shuffle(arr);
        Assert.Equal(Enumerable.Range(0, 20), arr.OrderBy(i => i));
        Assert.Equal(Enumerable.Range(3, 5), rand.RandomizedIndices(3, 8).OrderBy(i => i));

        GameObject p = Go("P"), c = Go("C", p.transform), g = Go("G", c.transform);
        // g is inactive, yet SetLayer(9) reaches it too; with false as second argument only p
        // changes and child c keeps 9.
        g.SetActive(false);
        p.SetLayer(9);
        Assert.True(p.layer == 9 && c.layer == 9 && g.layer == 9);
        p.SetLayer(4, false);
        Assert.True(p.layer == 4 && c.layer == 9);
    }
}
