/*
 * Checks timed menu and screen effects by stepping the engine and sampling text, fill amounts,
 * colours, positions and active states. Each test builds its own objects with Go and wires fields
 * with SetField. It then advances fixed spans with RunFor or records one value per Engine.Frame
 * for later range checks. Paired checks just before and after a moment pin when an effect starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuScreenTests : HostTest
{
    [Fact]
    public void MenuEffectActivatorTypesEachLineInTurn()
    {
        Text first = Go("First").AddComponent<Text>(), second = Go("Second").AddComponent<Text>();
        Animator firstAnim = Go("A1").AddComponent<Animator>(), secondAnim = Go("A2").AddComponent<Animator>();
        firstAnim.enabled = secondAnim.enabled = false;
        Go("Menu").AddComponent<MenuEffectActivator>().SetField("m_stringList", new List<string> { "AB", "CDE" })
            .SetField("m_textList", new List<Text> { first, second }).SetField("m_animator", new List<Animator> { firstAnim, secondAnim });
        // The first frame sets the screen to never sleep.
        Engine.Frame();
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        // The first line's animator turns on between 0.95 s and 1.05 s. Its text types one
        // character at a time, A then AB.
        RunFor(0.95f);
        Assert.False(firstAnim.enabled);
        RunFor(0.1f);
        Assert.True(firstAnim.enabled);
        Assert.Equal("A", first.text);
        RunFor(0.3f);
        Assert.Equal("AB", first.text);
        // The second line's animator starts between 2.55 s and 2.75 s, and by then the line shows
        // all of CDE.
        RunFor(1.2f);
        Assert.False(secondAnim.enabled);
        RunFor(0.2f);
        Assert.True(secondAnim.enabled);
        Assert.Equal("CDE", second.text);
    }

    [Fact]
    public void ScrambleTextRevealsOnAutoStartAndBlanksOnDeactivate()
    {
        GameObject go = Go("Scramble");
        go.SetActive(false);
        ScrambleText scramble = go.AddComponent<ScrambleText>();
        Text text = go.GetComponent<Text>();
        text.text = "SECRET";
        scramble.autoStart = true;
        go.SetActive(true);
        List<string> seen = new List<string>();
        // Over sixty frames every sample keeps six characters, at least one mixes right and wrong
        // letters, and the last is the plain word.
        for (int i = 0; i < 60; i++) { Engine.Frame(); seen.Add(text.text); }
        Assert.All(seen, s => Assert.Equal(6, s.Length));
        Assert.Contains(seen, s => s != "SECRET" && s.Zip("SECRET", (a, b) => a == b).Any(same => same));
        Assert.Equal("SECRET", seen.Last());

        // Deactivate scrambles toward blanks: some sample mixes spaces with letters, and the last
        // is empty.
        scramble.Deactivate("SECRET");
        seen.Clear();
        for (int i = 0; i < 60; i++) { Engine.Frame(); seen.Add(text.text); }
        Assert.Contains(seen, s => s.Contains(' ') && s.Trim().Length > 0);
        Assert.Equal("", seen.Last());
    }

    [Fact]
    public void QuitMenuHidesTheOthersAndRestoresTheOpenPanel()
    {
        MenuManager menu = Go("Menu").AddComponent<MenuManager>();
        GameObject[] all = { menu.ObjectUI = Go("Object"), menu.QuitMenu = Go("Quit"), menu.ARInfos = Go("AR"),
            menu.CodePanel = Go("Code"), menu.PlayerUI = Go("Player"), menu.Panel = Go("Panel") };
        // Quit, Code and Panel start hidden; the others start visible.
        menu.QuitMenu.SetActive(false);
        menu.CodePanel.SetActive(false);
        menu.Panel.SetActive(false);
        Engine.Frame();
        string Shown() => string.Join(",", all.Where(g => g.activeSelf).Select(g => g.name));

        // Opening shows only Quit and Panel.
        menu.toggleQuitMenu();
        Assert.Equal("Quit,Panel", Shown());
        // Closing brings back Object, AR and Player and hides Panel.
        menu.toggleQuitMenu();
        Assert.Equal("Object,AR,Player", Shown());
        menu.ObjectUI.SetActive(false);
        menu.ARInfos.SetActive(false);
        menu.CodePanel.SetActive(true);
        // Before this opening, Object and AR are hidden and Code is shown. After closing, AR and
        // Player return with Code, while Object stays hidden.
        menu.toggleQuitMenu();
        Assert.Equal("Quit,Panel", Shown());
        menu.toggleQuitMenu();
        Assert.Equal("AR,Code,Player", Shown());
    }

    [Fact]
    public void TakePicturesUiTogglesAndFlashesOnAPicture()
    {
        GameObject go = Go("TakePictures");
        Image flash = Go("Flash").AddComponent<Image>();
        TakePicturesUI ui = go.AddComponent<TakePicturesUI>().SetField("pictureFlash", flash);
        // Adding TakePicturesUI leaves its object inactive, and ToggleUI switches it.
        Assert.False(go.activeSelf);
        ui.ToggleUI();
        Assert.True(go.activeSelf);
        int taken = 0;
        ui.PictureTaken += () => taken++;
        // TakePicture raises PictureTaken once and sets the flash to opaque white. The flash is
        // nearly transparent at 0.46 s and fully transparent by 0.52 s.
        ui.TakePicture();
        Assert.Equal(1, taken);
        Assert.Equal(Color.white, flash.color);
        RunFor(0.46f);
        Assert.InRange(flash.color.a, 0.01f, 0.2f);
        RunFor(0.06f);
        Assert.Equal(new Color(1, 1, 1, 0), flash.color);
        ui.ToggleUI();
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void ErrorScreenFlashesUntilHidden()
    {
        UIEffectsManager effects = Go("Effects").AddComponent<UIEffectsManager>();
        GameObject error = Go("Error"), picture = Go("Picture");
        effects.SetField("errorScreen", error.AddComponent<RectTransform>());
        // Over 50 frames the error screen changes state at least eight times; after
        // HideErrorScreen it is off within 20 frames.
        effects.ShowErrorScreen();
        List<bool> states = new List<bool>();
        for (int i = 0; i < 50; i++) { Engine.Frame(); states.Add(error.activeSelf); }
        Assert.True(states.Zip(states.Skip(1), (a, b) => a != b).Count(c => c) >= 8);
        effects.HideErrorScreen();
        Frames(20);
        Assert.False(error.activeSelf);

        // Each sample is taken before its frame. The last hidden sample is at index 44, and the
        // picture stays visible after it.
        effects.Flash(picture.AddComponent<RectTransform>(), 0.2f, 1f);
        states.Clear();
        for (int i = 0; i < 75; i++) { states.Add(picture.activeSelf); Engine.Frame(); }
        Assert.Equal(44, states.FindLastIndex(s => !s));
    }

    [Fact]
    public void GunBoxShowsItsBoxesAndSweepsTheScanners()
    {
        GameObject title = Go("Title"), balken = Go("Balken"), scanner = Go("Scanner"), finger = Go("FingerScanner");
        foreach (GameObject g in new[] { title, balken, scanner, finger }) g.SetActive(false);
        Image bar = balken.AddComponent<Image>();
        balken.AddComponent<GunBoxBalken>().SetField("m_image", bar);
        LineRenderer line = Go("Line").AddComponent<LineRenderer>();
        line.enabled = false;
        GunBoxController box = Go("GunBox").AddComponent<GunBoxController>().SetField("m_titelRoot", title).SetField("m_DNABalken", balken)
            .SetField("m_mainScanner", scanner).SetField("m_fingerPrintScanner", finger).SetField("m_LineRenderer", line);
        Dictionary<string, Image> fill = new Dictionary<string, Image>();
        foreach (string n in new[] { "m_mainBox", "m_DNA", "m_GunInfo", "m_fingerPrint", "m_fingerPrintData" })
        {
            fill[n] = Go(n).AddComponent<Image>();
            // Each box fills its Image with m_timeSec set to 0.5 s.
            box.SetField(n, fill[n].gameObject.AddComponent<GunUIBox>().SetField("m_image", fill[n]).SetField("m_timeSec", 0.5f));
        }
        // The markers bound the sweeps: VerticalMin at x = −2 limits the main scanner's x, and
        // HorizontalMin at y = −1.2 limits the finger scanner's y.
        foreach (var (n, x, y) in new[] { ("m_VerticalMax", 0f, 0f), ("m_VerticalMin", -2f, 0f), ("m_HorizontalMax", 0f, 0f), ("m_HorizontalMin", 0f, -1.2f) })
        {
            RectTransform marker = Go(n).AddComponent<RectTransform>();
            marker.anchoredPosition = new Vector2(x, y);
            box.SetField(n, marker);
        }
        // GunUITest drives the sequence on the controller.
        Go("Test").AddComponent<GunUITest>().SetField("m_gunBoxController", box);
        // Waits for the scanner to appear, then records one coordinate per frame until it hides.
        List<float> Sweep(GameObject s, Func<Vector3, float> axis)
        {
            List<float> at = new List<float>();
            RunUntil(() => s.activeSelf);
            while (s.activeSelf) { at.Add(axis(s.transform.localPosition)); Engine.Frame(); }
            return at;
        }

        // The title appears between 0.95 s and 1.05 s, with the main box just starting to fill and
        // DNA still empty.
        RunFor(0.95f);
        Assert.False(title.activeSelf);
        RunFor(0.1f);
        Assert.True(title.activeSelf);
        Assert.InRange(fill["m_mainBox"].fillAmount, 0.01f, 0.2f);
        Assert.Equal(0f, fill["m_DNA"].fillAmount);
        // The main scanner's x runs from about −2 up to about 0. After the sweep, DNA is over half
        // filled and the DNA bar is shown.
        List<float> xs = Sweep(scanner, p => p.x);
        Assert.InRange(xs.Min(), -2.01f, -1.5f);
        Assert.InRange(xs.Max(), -0.5f, 0.01f);
        Assert.True(fill["m_DNA"].fillAmount > 0.5f && balken.activeSelf);
        // 0.6 s later the first three boxes are full while the fingerprint box is still empty. The
        // bar then swings between near 0 and near 1 over 300 frames.
        RunFor(0.6f);
        Assert.All(new[] { "m_mainBox", "m_DNA", "m_GunInfo" }, n => Assert.Equal(1f, fill[n].fillAmount));
        Assert.Equal(0f, fill["m_fingerPrint"].fillAmount);
        List<float> bars = new List<float>();
        for (int i = 0; i < 300; i++) { Engine.Frame(); bars.Add(bar.fillAmount); }
        Assert.True(bars.Min() < 0.05f && bars.Max() > 0.95f);

        // Holding F for one frame starts the fingerprint step. The finger scanner sweeps y between
        // about −1.2 and 0, and the line renderer turns on.
        Input.SetKey(KeyCode.F, true);
        Engine.Frame();
        Input.SetKey(KeyCode.F, false);
        List<float> ys = Sweep(finger, p => p.y);
        Assert.InRange(ys.Min(), -1.21f, -0.7f);
        Assert.InRange(ys.Max(), -0.5f, 0.01f);
        Assert.True(line.enabled);
        RunFor(0.6f);
        Assert.Equal(1f, fill["m_fingerPrintData"].fillAmount);

        // Hiding after a restart and a fingerprint request leaves every box empty and every part
        // hidden 2 s later.
        box.HideGunBox();
        box.ShowGunBox();
        RunFor(1.2f);
        box.ShowFingerPrint();
        RunFor(0.1f);
        box.HideGunBox();
        RunFor(2f);
        Assert.All(fill.Values, i => Assert.Equal(0f, i.fillAmount));
        Assert.False(title.activeSelf || balken.activeSelf || scanner.activeSelf || finger.activeSelf);
    }

    [Fact]
    public void CountdownShowsMinutesAndPaddedSeconds()
    {
        Text text = Go("Countdown").AddComponent<Text>();
        text.gameObject.AddComponent<CountdownTimer>().SetField("m_CountdownText", text);
        Engine.Frame();
        // The first frame shows the full 15:00.
        Assert.Equal("15:00", text.text);
        // A 774.28 s frame still shows 14:59, and the next frame shows 2:05, so the text lags one
        // frame. About 900 − 774.28 = 125.7 s remain, shown with two-digit seconds.
        Engine.Frame(774.28f);
        Assert.Equal("14:59", text.text);
        Engine.Frame();
        Assert.Equal("2:05", text.text);

        CountdownTest test = Go("CountdownTest").AddComponent<CountdownTest>();
        // CountdownTest clears its start flag within 2.9 s and logs Time up between 2.9 s and 3.1
        // s.
        test.m_StartCountDown = true;
        RunFor(2.9f);
        Assert.False(test.m_StartCountDown);
        Assert.DoesNotContain(Logs, l => l.StartsWith("Time up"));
        RunFor(0.2f);
        Assert.Contains(Logs, l => l.StartsWith("Time up"));
    }
}
