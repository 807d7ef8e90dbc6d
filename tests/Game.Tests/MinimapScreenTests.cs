/*
 * Checks the minimap markers, on-screen waypoint arrows, UI scaling and position overrides, sensor
 * read-outs, the static map request, render-texture hookup and camera followers. Each test builds
 * a small scene from GameObjects, wires private fields through Build, steps time with Frames or
 * RunFor, and compares transforms, texts and flags against values worked out by hand. Tests change
 * global state: screen resolution, platform, current culture and input sensors. Only the culture
 * is put back, at the end of its own test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MinimapScreenTests : UiHostTest
{
    [Fact]
    public void MinimapMarkerMeetsTaggedCubeOutOfView()
    {
        // The player's yaw of 90° is what the cube and the marker are expected to copy. The enemy
        // at x = 30 starts outside the minimap view.
        Transform player = Go("Player").transform, enemy = Go("Enemy", null, new Vector3(30, 0, 0)).transform;
        player.eulerAngles = new Vector3(0, 90, 0);
        Camera mm = Go("MinimapCam", null, new Vector3(0, 5, 0)).AddComponent<Camera>();
        mm.orthographic = true;
        mm.aspect = 1f;
        mm.orthographicSize = 10f;
        // The camera sits 5 units up and looks straight down. With aspect 1 and orthographic size
        // 10 it sees x and z from −10 to 10.
        mm.transform.eulerAngles = new Vector3(90, 0, 0);
        // The cube sits at the origin with a unit BoxCollider on layer 12, the same layer the
        // glass below uses.
        GameObject cube = Go("Cube");
        cube.tag = "MinimapRaycastCube";
        cube.layer = 12;
        cube.AddComponent<BoxCollider>();
        Build<SetMinimapRaycastCube>(cube, ("m_MinimapCamera", mm));
        Build<SetMinimapCubeRot>(cube, ("m_TargetRotation", player));
        Transform marker = Build<ShowOnMinimap>(Go("Marker"), ("m_MinimapCamera", mm), ("m_ActualTarget", enemy)).transform;
        Build<SetRotationToGO>(marker.gameObject, ("m_TargetRotation", player));
        Frames(1);
        // The cube is scaled to twice the orthographic size: 2 × 10 = 20. This puts its faces at
        // ±10, on the edge of the view.
        Assert.Equal(new Vector3(20, 20, 20), cube.transform.localScale);
        // Points on the line from the minimap camera (0, 5, 0) to the enemy satisfy y = 5 − x/6
        // and z = x × (enemy z)/30. At the cube face x = 10 this gives (10, 3.333, 0) here, and
        // (10, 3.333, 2) once the enemy is at z = 6.
        Near(new Vector3(10, 3.333f, 0), marker.position);
        Turned(Quaternion.Euler(0, 90, 0), cube.transform);
        // The marker pitches 90° to face down and takes the player's 90° yaw.
        Turned(Quaternion.Euler(90, 90, 0), marker);

        // An enemy at x = 5 is inside the cube's ±10 extent. The expected result is that the
        // marker keeps its last position.
        enemy.position = new Vector3(5, 0, 0);
        Frames(1);
        Near(new Vector3(10, 3.333f, 0), marker.position);

        enemy.position = new Vector3(30, 0, 6);
        // This wall and the glass both lie on the camera-to-enemy line: x = 20 gives (20, 1.667,
        // 4) and x = 15 gives (15, 2.5, 3). The wall stays on the default layer.
        Go("Wall", null, new Vector3(20, 1.667f, 4)).AddComponent<BoxCollider>();
        GameObject glass = Go("Glass", null, new Vector3(15, 2.5f, 3));
        glass.layer = 12;
        glass.AddComponent<BoxCollider>();
        Frames(1);
        // While the layer-12 glass lies on the line, the marker holds its old position.
        Near(new Vector3(10, 3.333f, 0), marker.position);
        Object.Destroy(glass);
        // Object.Destroy takes effect at the end of a frame, so two frames are stepped. Afterwards
        // only the default-layer wall is left on the line, and it does not stop the marker moving
        // to z = 2.
        Frames(2);
        Near(new Vector3(10, 3.333f, 2), marker.position);
    }

    [Fact]
    public void WaypointMarkersFollowAndPathJoinsItsNodes()
    {
        Camera cam = MainCam();
        Go("UI").AddComponent<UIManager>();
        GameObject arrow = Go("Arrow");
        arrow.AddComponent<Image>();
        Engine.MakePrefab(arrow);
        // The arrow prefab's Image goes to the waypoint, and its marker is expected to appear as
        // the UIManager's first child.
        Transform goal = Build<Waypoint>(Go("Goal", null, new Vector3(1, 0, 5)), ("waypointPrefab", arrow.GetComponent<Image>())).transform;
        Frames(1);
        Transform screenMarker = UIManager.Instance.transform.GetChild(0);
        // This is the projection of (1, 0, 5) for a camera at the origin with the default 60°
        // vertical field on a 1080-pixel-high screen: 960 + (1/5) × 540 / tan 30° ≈ 1147.07
        // across, 540 up, depth 5.
        Near(new Vector3(1147.07f, 540, 5), screenMarker.position, 0.1f);
        cam.transform.eulerAngles = new Vector3(0, 180, 0);
        goal.position = new Vector3(0, 0, 8);
        Frames(1);
        // With the camera turned 180° the goal at z = 8 is behind it, and the marker is expected
        // to keep its previous screen position.
        Near(new Vector3(1147.07f, 540, 5), screenMarker.position, 0.1f);

        GameObject player = Go("Player"), wp = Go("WP", null, new Vector3(10, 0, 0)), mm = Go("WM");
        // WM is the minimap marker root. Look and Mesh are its children, and the mesh carries a
        // 30° pitch that must survive the turn.
        GameObject look = Go("Look", mm.transform), mesh = Go("Mesh", mm.transform);
        mesh.transform.eulerAngles = new Vector3(30, 0, 0);
        Build<WayPointMinimapMarker>(mm, ("m_player", player), ("m_waypoint", wp), ("m_lookAt", look), ("m_mesh", mesh), ("m_minimapCam", cam));
        RunFor(0.1f);
        // After 0.1 s the marker has not yet left the player's position.
        Near(Vector3.zero, mm.transform.position);
        RunFor(0.15f);
        // By 0.25 s it has covered 6.9 of the 10 units toward the waypoint.
        Near(new Vector3(6.9f, 0, 0), mm.transform.position);
        // A yaw of 270° faces −x, back from (6.9, 0, 0) toward the player at the origin, and the
        // 30° pitch is kept.
        Turned(Quaternion.Euler(30, 270, 0), mesh.transform);
        wp.transform.position = new Vector3(0, 0, 4);
        RunFor(0.2f);
        // After the waypoint moves, 0.2 s is enough for the marker to sit on its new position.
        Near(new Vector3(0, 0, 4), mm.transform.position);

        Resources.Add("MinimapPrefabs/Star", Go("Star"));
        // InstantiateMMObject loads the prefab registered under MinimapPrefabs/ plus the given
        // name and places the clone at the given point. The clone is found by Unity's "(Clone)"
        // suffix.
        Go("Creator").AddComponent<CreateMinimapObject>().InstantiateMMObject(new Vector3(1, 2, 3), "Star");
        GameObject star = GameObject.Find("Star(Clone)");
        Assert.Equal(new Vector3(1, 2, 3), star.transform.position);
        Assert.Equal(12, star.layer);

        GameObject path = Go("Path");
        // The nodes are added out of order (2, 0, 1). The expected segments join them by name as
        // 0→1→2.
        Go("2", path.transform, new Vector3(3, 0, 10));
        Go("0", path.transform, Vector3.zero);
        Go("1", path.transform, new Vector3(3, 0, 4));
        Mesh piece = new Mesh();
        Material[] materials = { new Material(Shader.Find("Path")) };
        Build<NavigationPath>(path, ("connectionMesh", piece), ("meshWidthHeight", new Vector2(0.5f, 0.1f)), ("materials", materials));
        Frames(1);
        // Index 3 and 4 are the segments created after the three node children.
        Transform first = path.transform.GetChild(3), second = path.transform.GetChild(4);
        // Segment 0→1 runs from (0,0,0) to (3,0,4). Its midpoint is (1.5, 0, 2), its length 5
        // becomes the z scale, and its direction is (3,4)/5 = (0.6, 0, 0.8). Width 0.5 and height
        // 0.1 come from meshWidthHeight.
        Near(new Vector3(1.5f, 0, 2), first.position);
        Near(new Vector3(0.5f, 0.1f, 5), first.localScale);
        Near(new Vector3(0.6f, 0, 0.8f), first.forward);
        // Segment 1→2 runs from (3,0,4) to (3,0,10), with midpoint (3, 0, 7) and length 6.
        Near(new Vector3(3, 0, 7), second.position);
        Assert.Equal(6f, second.localScale.z, 0.001f);
        Assert.Same(piece, first.GetComponent<MeshFilter>().sharedMesh);
        Assert.Equal(materials, first.GetComponent<MeshRenderer>().sharedMaterials);
    }

    [Fact]
    public void UiAdaptsToScreenWidthAndPlatform()
    {
        // Each width uses a 16:9 height: 576, 720 and 1080.
        int[] widths = { 1024, 1280, 1920 };
        float[] factors = { 0.4f, 0.5f, 0.75f };
        for (int i = 0; i < 3; i++)
        {
            Screen.SetResolution(widths[i], widths[i] * 9 / 16, true);
            Transform t = Go("Canvas").transform;
            // A fresh canvas at scale 2 is made each pass, so the expected scale is 2 × factor:
            // 0.8, 1.0 and 1.5.
            t.localScale = new Vector3(2, 2, 2);
            t.gameObject.AddComponent<ChangeUIResolution>();
            Frames(1);
            Near(Vector3.one * 2 * factors[i], t.localScale, 0.001f);
        }
        GameObject old = Go("4:3"), wide = Go("16:9");
        // The loop leaves the screen at 1920×1080, a 16:9 screen, so the 16:9 object is switched
        // on and the 4:3 one off.
        wide.SetActive(false);
        Build<ActivateDeactivateUIResolution>(Go("Switch"), ("m_43", old), ("m_169", wide));
        Frames(1);
        Assert.False(old.activeSelf);
        Assert.True(wide.activeSelf);

        GameObject plain = Go("Plain");
        Build<OverridePosition>(plain, ("m_overrideVector3", new Vector3(1, 1, 0)), ("m_overrideVector3_Plus", new Vector3(7, 8, 0)));
        // OverridePosition applies during Build, with no frame stepped. At 1920×1080 it uses the
        // _Plus value.
        Assert.Equal(new Vector3(7, 8, 0), plain.transform.localPosition);
        Screen.SetResolution(1024, 576, true);
        GameObject rect = Go("Rect");
        rect.AddComponent<RectTransform>();
        Build<OverridePosition>(rect, ("m_overrideVector3", new Vector3(1, 1, 0)), ("m_overrideVector3_SE", new Vector3(5, 6, 0)));
        // At 1024×576 a RectTransform gets the _SE value as its anchoredPosition rather than its
        // localPosition.
        Assert.Equal(new Vector2(5, 6), rect.GetComponent<RectTransform>().anchoredPosition);

        Application.platform = RuntimePlatform.Android;
        // On Android the canvas is mirrored in x and y. On iPhone a mirrored canvas is reset to
        // scale 1.
        Assert.Equal(new Vector3(-1, -1, 1), Go("A").AddComponent<CanvasIOSAndroid>().transform.localScale);
        Application.platform = RuntimePlatform.IPhonePlayer;
        GameObject ios = Go("I");
        ios.transform.localScale = new Vector3(-1, -1, 1);
        Assert.Equal(Vector3.one, ios.AddComponent<CanvasIOSAndroid>().transform.localScale);
    }

    [Fact]
    public void ScreensOutsideTheBandsKeepTheirDefaults()
    {
        (int w, int h, Vector3 expected)[] cases = { (1200, 675, new Vector3(1, 1, 0)), (1024, 576, new Vector3(1, 1, 0)), (1024, 768, new Vector3(9, 9, 9)) };
        // 1200×675 and 1024×576 end at m_overrideVector3 (1, 1, 0). The second has only a _Plus
        // value here, no _SE. The 4:3 screen 1024×768 leaves the starting position (9, 9, 9)
        // alone.
        foreach (var c in cases)
        {
            Screen.SetResolution(c.w, c.h, true);
            GameObject go = Go("Moved", null, new Vector3(9, 9, 9));
            Build<OverridePosition>(go, ("m_overrideVector3", new Vector3(1, 1, 0)), ("m_overrideVector3_Plus", new Vector3(7, 8, 0)));
            Assert.Equal(c.expected, go.transform.localPosition);
        }
        Transform t = Go("Canvas").transform;
        t.gameObject.AddComponent<ChangeUIResolution>();
        Frames(1);
        // At 1024×768 the last screen size set, ChangeUIResolution leaves the default scale of 1.
        Assert.Equal(Vector3.one, t.localScale);
    }

    [Fact]
    public void DeviceSettingsSensorsAndMapsShowUp()
    {
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        // German culture writes decimals with a comma. The request check below needs the
        // coordinates still written with points.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        QualitySettings.vSyncCount = 1;
        Go("Rate").AddComponent<SetFrameRate>();
        Assert.Equal(120, Application.targetFrameRate);
        // SetFrameRate is expected to target 120 fps and turn vSync off when it is added.
        Assert.Equal(0, QualitySettings.vSyncCount);
        Text fps = Go("Fps").AddComponent<Text>();
        fps.gameObject.AddComponent<ShowFPS>();

        // A 30° turn about x reads as a pitch of 330, that is −30 wrapped into 0–360. A 30° turn
        // about forward reads as roll 30, and one about up reads as yaw 330.
        Input.gyro.attitude = Quaternion.AngleAxis(30, Vector3.right);
        Input.compass.trueHeading = 42f;
        // The location fields set here are expected back unchanged, with trueHeading surfacing as
        // DegreesToNorth.
        Input.location.lastData = new LocationInfo { latitude = 59.3f, longitude = 18.1f, altitude = 12f, horizontalAccuracy = 5f };
        Text pitch = Build<UISensorText>(Go("Pitch")).GetComponent<Text>();
        Text roll = Build<UISensorText>(Go("Roll"), ("type", UISensorText.SensorInfoType.Roll)).GetComponent<Text>();
        Image map = Go("Map").AddComponent<Image>();
        map.gameObject.AddComponent<UIMap>();
        Frames(2);
        Assert.Equal("50", fps.text);
        Assert.Equal(330f, float.Parse(pitch.text), 0.01f);
        Input.gyro.attitude = Quaternion.AngleAxis(30, Vector3.forward);
        Frames(1);
        Assert.Equal(30f, float.Parse(roll.text), 0.01f);
        Input.gyro.attitude = Quaternion.AngleAxis(30, Vector3.up);
        SensorInformation sensors = SensorInformation.Instance;
        // Instance returns the same object on every call.
        Assert.Same(sensors, SensorInformation.Instance);
        Assert.Equal(330f, sensors.Yaw, 0.01f);
        Assert.Equal(LocationServiceStatus.Running, Input.location.status);
        Assert.Equal((59.3f, 18.1f, 12f, 5f, 42f), (sensors.Latitude, sensors.Longitude, sensors.Altitude, sensors.HorizontalAccuracy, sensors.DegreesToNorth));

        // UIMap logs its static map request. The centre must appear with decimal points, no key
        // parameter is sent, and center is never joined with &.
        string request = Logs.Find(l => l.Contains("staticmap"));
        Assert.Contains("center=43.64298,-79.40301", request);
        Assert.DoesNotContain("key=", request);
        Assert.DoesNotContain("&center", request);
        Assert.Same(map.GetComponent<UIMap>().tex, map.sprite.texture);
        // The saved culture is restored so later tests parse floats as before.
        System.Globalization.CultureInfo.CurrentCulture = culture;

        Camera cam = Go("Cam").AddComponent<Camera>();
        // Aspect 1 makes the horizontal and vertical fields both 60°, which the screen-to-canvas
        // check below relies on.
        cam.aspect = 1f;
        RawImage raw = Go("Raw").AddComponent<RawImage>();
        Build<SetTextureToRawImage>(Go("ToRaw"), ("m_rawImage", raw), ("m_camera", cam));
        RectTransform canvas = Go("Canvas").AddComponent<RectTransform>();
        canvas.sizeDelta = new Vector2(1080, 1920);
        GameObject element = Go("Element");
        element.AddComponent<RectTransform>();
        // At depth 5 the half-height is 5 × tan 30° ≈ 2.88675, so ±1.44338 is half way to the
        // right and bottom edges: viewport (0.75, 0.25). On the 1080×1920 canvas that is (0.25 ×
        // 1080, −0.25 × 1920) = (270, −480) from the centre.
        Build<SetScreenSpacetoWorldSpace>(element, ("m_WorldObj", Go("Thing", null, new Vector3(1.44338f, -1.44338f, 5))),
            ("m_Canvas", canvas.gameObject.AddComponent<Canvas>()), ("m_Camera", cam));
        Frames(1);
        // The camera is given a 1920×1080 render texture, shared with the raw image and its
        // material.
        Assert.Equal((1920, 1080), (cam.targetTexture.width, cam.targetTexture.height));
        Assert.Same(cam.targetTexture, raw.texture);
        Assert.Same(cam.targetTexture, raw.material.mainTexture);
        Near(new Vector2(270, -480), element.GetComponent<RectTransform>().anchoredPosition, 0.1f);
    }

    [Fact]
    public void FollowersTrackCamerasAndSpinnersTurn()
    {
        Camera off = Go("Off", null, new Vector3(1, 0, 0)).AddComponent<Camera>(), on = Go("On", null, new Vector3(0, 2, 0)).AddComponent<Camera>();
        off.enabled = false;
        on.transform.eulerAngles = new Vector3(0, 45, 0);
        // With Off disabled the listener takes On's position and rotation. Once Off is enabled the
        // listener moves to it, the earlier entry in the list.
        Transform listener = Build<AudioListernerFollowsCameras>(Go("Listener"), ("m_cameras", new[] { off, on })).transform;
        // The follower ends at (0, 2, −3) although On is yawed 45°, so the offset is added along
        // world axes.
        Transform follower = Build<SetPositionWithOffset>(Go("Follower"), ("m_OffsetVector", new Vector3(0, 0, -3)), ("m_CameraTransform", on.transform)).transform;
        GameObject head = Go("Head", Go("Rig", null, new Vector3(5, 0, 0)).transform, new Vector3(7, 7, 7));
        // The head starts at (7, 7, 7) under the rig and is reset to the configured local
        // position.
        Build<SetCameraToInitial>(head, ("m_localPos", new Vector3(0, 1.6f, 0)));
        // 90°/s for one second gives a 90° yaw.
        Transform spinner = Build<Rotate>(Go("Spinner"), ("speed", new Vector3(0, 90, 0))).transform;
        Transform orbiter = Build<Test>(Go("Orbiter", null, new Vector3(2, 0, 0)), ("anchor", Go("Anchor").transform), ("axis", Vector3.up)).transform;
        RunFor(1f);
        Near(new Vector3(0, 2, 0), listener.position);
        Turned(on.transform.rotation, listener);
        Near(new Vector3(0, 2, -3), follower.position);
        Near(new Vector3(0, 1.6f, 0), head.transform.localPosition);
        Turned(Quaternion.Euler(0, 90, 0), spinner);
        // (1.9319, 0, −0.5176) = 2 × (cos 15°, 0, −sin 15°), which is 15° about up from (2, 0, 0)
        // after one second.
        Near(new Vector3(1.9319f, 0, -0.5176f), orbiter.position);
        off.enabled = true;
        Frames(1);
        Near(new Vector3(1, 0, 0), listener.position);
    }
}
