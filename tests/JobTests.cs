/*
 * Exercises the app's jobs, one test apiece, by loading a level with Play.Load, driving it with
 * Play.Do command strings and reading the result back through Play.Find, Play.Get, Play.At or the
 * printed text that Play.Do returns. The commands are waits on the simulated clock, tracker found
 * and lost reports, drags, pinches, checkbox checks, sent messages and orientation turns. The
 * clock only moves with frames, so each wait gives the same positions and timings every run, and
 * tests can compare frames, exact positions and printed lines. The tests read a null from
 * Play.Find as an object that isn't shown. Static state such as Application.loadedLevel,
 * SceneToLoad.sceneToLoad, Screen.width, Application.persistentDataPath and Facebook's post list
 * outlives a test, so tests set what they rely on or count from where they start.
 */
using System;
using System.IO;
using System.Linq;
using Plant.UI.Article;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>One short test a job, through the player's scenes and commands.</summary>
public class JobTests
{
    /// <summary>
    /// Drags are in pixels of the default 1280 by 720 screen, as x then y of the start and the end.
    /// Tap starts and ends on one point at the top centre. The knob drags slide the AR slider at
    /// height 630 right to switch it on and left to switch it off, and the tips slider at height
    /// 450 right to switch it on.
    /// </summary>
    private const string Tap = "drag 640 100 640 100";
    private const string ArKnobOn = "drag 100 630 200 630";
    private const string ArKnobOff = "drag 120 630 20 630";
    private const string TipsKnobOn = "drag 100 450 200 450";

    /// <summary>
    /// Passes when actual lies in the closed range expected ± tolerance; with the default 0.01,
    /// Near(45, 45.008) passes and Near(45, 45.02) fails.
    /// </summary>
    private static void Near(float expected, float actual, float tolerance = 0.01f)
    {
        Assert.InRange(actual, expected - tolerance, expected + tolerance);
    }

    [Fact]
    public void SplashLoadsTheStoredPhaseAfterOneSecondWhileItsFramesTurn()
    {
        Play.Load(0);
        // The stored phase is static and outlives a test, so it is set here to a known level, 3.
        SceneToLoad.sceneToLoad = 3;
        var anim = Play.Get<LoaderAnim>("Splash");
        var tex = Play.Get<UITexture>("Splash");
        // Each 0.1-second wait moves the animation on one frame: from frame 0 it shows 1 and 2,
        // then wraps to 0 and 1.
        foreach (int frame in new[] { 1, 2, 0, 1 })
        {
            Play.Do("wait 0.1");
            Assert.Same(anim.frames[frame], tex.mainTexture);
        }
        // At 0.9 seconds the splash is still level 0; one more 0.1-second step, reaching 1.0,
        // loads the stored level.
        Play.Do("wait 0.5");
        Assert.Equal(0, Application.loadedLevel);
        Play.Do("wait 0.1");
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void FoundShowsTheModelAndRunsTheTrafficAndLostHidesAndPausesIt()
    {
        Play.Load(1);
        Assert.Null(Play.Find("Model"));
        Assert.NotNull(Play.Find("Label"));
        Play.Do("found", "wait 1");
        Assert.NotNull(Play.Find("Model"));
        Assert.Null(Play.Find("Label"));
        // The plane is kept by reference because Play.Find stops returning it once it is hidden,
        // while its position can still be read to show that the traffic stands still while lost.
        GameObject plane = Play.Find("Airplane1_1");
        Vector3 before = plane.transform.position;
        Play.Do("wait 1");
        Assert.True(plane.transform.position != before);
        Play.Do("lost");
        Assert.Null(Play.Find("Model"));
        Assert.Null(Play.Find("Airplane1_1"));
        Assert.NotNull(Play.Find("Label"));
        before = plane.transform.position;
        Play.Do("wait 1");
        Assert.True(plane.transform.position == before);
    }

    [Fact]
    public void SwipesStepThroughThePhasesViaTheSplashButNotWhileLostOrIn3D()
    {
        Play.Load(1);
        // A right-to-left swipe of 400 pixels across the middle moves on a phase: the splash,
        // level 0, comes first and level 2 follows a second later.
        Play.Do("found", "drag 1000 360 600 360");
        Assert.Equal(0, Application.loadedLevel);
        Play.Do("wait 1");
        Assert.Equal(2, Application.loadedLevel);
        // A left-to-right swipe goes back from 2 to 1. Each later check waits 1.1 seconds, past
        // the splash's second, so level 1 still loaded means the swipe was ignored: first because
        // the target was lost, then because the AR slider had switched to 3D.
        Play.Do("wait 0.1", "found", "drag 600 360 1000 360", "wait 1.1");
        Assert.Equal(1, Application.loadedLevel);
        Play.Do("wait 0.1", "found", "lost", "drag 1000 360 600 360", "wait 1.1");
        Assert.Equal(1, Application.loadedLevel);
        Play.Do("found", ArKnobOn, "drag 1000 360 600 360", "wait 1.1");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void NavigationCheckboxesChangeThePhaseButNotToTheCurrentOne()
    {
        Play.Load(2);
        // The tap shows the interface, with the current phase's checkbox already checked.
        Play.Do(Tap);
        Assert.True(Play.Get<UICheckbox>("Phase2").isChecked);
        // Checking the current phase does nothing, while checking another phase goes through the
        // splash and lands a second later.
        Play.Do("check Phase2", "wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
        Play.Do("check Phase4", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
        Play.Do("wait 1");
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void TrainsTakeTurnsOnTheTwoRoutesWithTheWagonsFollowingAndThirtySecondsBetween()
    {
        Play.Load(1);
        // Times here count from found: the first train runs at 4 seconds and is checked at 5, it
        // is gone by 20, and the second is not yet out at 47 but is out at 50.
        Play.Do("found", "wait 4");
        var train = Play.Get<Train>("Train_1");
        Play.Do("wait 1");
        // All wagons are shown and follow in a line toward +x, each 5.5 to 7 units behind the one
        // before.
        Assert.All(train.wagons, w => Assert.True(w.GetComponent<Renderer>().enabled));
        for (int i = 1; i < 3; i++)
        {
            Vector3 ahead = train.wagons[i - 1].transform.position, behind = train.wagons[i].transform.position;
            Assert.InRange(Vector3.Distance(ahead, behind), 5.5f, 7f);
            Assert.True(behind.x < ahead.x);
        }
        Assert.All(train.animators, a => Assert.Equal("ChooChoo", a.playedState));
        Play.Do("wait 15");
        Assert.Null(Play.Find("Train_1"));
        Play.Do("wait 27");
        Assert.Null(Play.Find("Train_2"));
        Play.Do("wait 3");
        Transform loco = Play.Get<Train>("Train_2").wagons[0].transform;
        float x = loco.position.x;
        Play.Do("wait 1");
        // The second train drives toward −x, more than a unit a second.
        Assert.True(loco.position.x < x - 1);
    }

    [Fact]
    public void ThreePlanesCircleTheirRoutes()
    {
        Play.Load(1);
        Play.Do("found");
        var swept = new float[3];
        var last = new float[3];
        // 61 samples 0.5 seconds apart cover 30 seconds. Plane i+1 keeps a horizontal distance
        // from the origin between 85% and 100% of 30, 40 or 50 units, and flies at a height of 30,
        // 35 or 40, within 0.01.
        for (int step = 0; step <= 60; step++)
        {
            for (int i = 0; i < 3; i++)
            {
                Vector3 p = Play.At("Airplane" + (i + 1) + "_" + (i + 1));
                float radius = 30 + 10 * i;
                Assert.InRange((float)Math.Sqrt(p.x * p.x + p.z * p.z), 0.85f * radius, radius);
                Near(30 + 5 * i, p.y);
                float angle = (float)(Math.Atan2(p.z, p.x) * 180 / Math.PI);
                if (step > 0)
                    swept[i] += (angle - last[i] + 540) % 360 - 180;
                last[i] = angle;
            }
            Play.Do("wait 0.5");
        }
        // Each plane must sweep more than 200 degrees in the 30 seconds, and the first two must
        // turn opposite ways, so their sums differ in sign.
        Assert.All(swept, s => Assert.True(Math.Abs(s) > 200));
        Assert.True(swept[1] * swept[0] < 0);
    }

    [Fact]
    public void CarsWaitAtTheStopZoneAndBehindAnotherAndANewOneComesWhenOneEnds()
    {
        Play.Load(1);
        // Fourteen seconds after found, the first car stands within 12 units of the stop zone and
        // hasn't moved two seconds later.
        Play.Do("found", "wait 14");
        Vector3 waiting = Play.At("Car1_1");
        Assert.True(Vector3.Distance(waiting, Play.At("StopZone")) < 12);
        Play.Do("wait 2");
        Assert.True(Play.At("Car1_1") == waiting);
        // At 26.5 seconds it has left the scene, and by 27.5 a later car is out.
        Play.Do("wait 10.5");
        Assert.Null(Play.Find("Car1_1"));
        Play.Do("wait 1");
        Assert.NotNull(Play.Find("Car1_3"));
        // At 59.5 seconds Car1_7 waits at the zone and Car2_8 stands 15 to 25 units behind it in
        // x, in the same lane; four seconds on, the one behind has moved more than 5 units toward
        // +x.
        Play.Do("wait 32");
        Vector3 first = Play.At("Car1_7"), second = Play.At("Car2_8");
        Play.Do("wait 1");
        Assert.True(Play.At("Car1_7") == first && Play.At("Car2_8") == second);
        Assert.True(Vector3.Distance(first, Play.At("StopZone")) < 12);
        Assert.InRange(first.x - second.x, 15, 25);
        Near(first.z, second.z, 1);
        Play.Do("wait 4");
        Assert.True(Play.At("Car2_8").x > second.x + 5);

        Play.Load(2);
        Play.Do("found", "wait 8");
        // Level 2 uses its own car type, which also waits, here from 8 to 10 seconds, and is gone
        // by 21.
        Assert.IsType<AutoScene2>(Play.Get<Auto>("Car1_1"));
        waiting = Play.At("Car1_1");
        Play.Do("wait 2");
        Assert.True(Play.At("Car1_1") == waiting);
        Play.Do("wait 11");
        Assert.Null(Play.Find("Car1_1"));

        // A car that has waited at one stop zone waits again at the next.
        foreach (int level in new[] { 1, 2 })
        {
            Play.Load(level);
            // The zone is made before found so the car meets it; the wait, 24 or 17 seconds, is
            // chosen per level to catch the car standing at this zone.
            var zone = new GameObject("StopZone2") { layer = 11 };
            zone.transform.position = new Vector3(25, 0, -49);
            zone.AddComponent<SphereCollider>().radius = 1;
            Play.Do("found", level == 1 ? "wait 24" : "wait 17");
            waiting = Play.At("Car1_1");
            Play.Do("wait 2");
            Assert.True(Play.At("Car1_1") == waiting);
            Assert.True(Vector3.Distance(waiting, zone.transform.position) < 12);
        }
    }

    [Fact]
    public void BoxesComeThirtyUnitsApartAndTurnOntoTheirNumbersFinishRoute()
    {
        Play.Load(3);
        Play.Do("found");
        Vector3 conveyorStart = Play.At("Conveyor");
        // Polls in 0.03-second steps so that Box_2 is caught soon after it appears; by then Box_1
        // has moved 30 units, with up to half a unit of leeway for the last step.
        while (Play.Find("Box_2") == null)
            Play.Do("wait 0.03");
        Assert.InRange(Vector3.Distance(Play.At("Box_1"), conveyorStart), 30, 30.5f);
        // Five seconds later box 1 is on its finish route, near x −20 and beyond z −95, and five
        // seconds after that it is gone.
        Play.Do("wait 5");
        Vector3 p = Play.At("Box_1");
        Near(-20, p.x, 2.5f);
        Assert.True(p.z < -95);
        Play.Do("wait 5");
        Assert.Null(Play.Find("Box_1"));
    }

    [Fact]
    public void TheArSliderSwitchesToTheOrbitCameraWithTheModelButNotTheTipsShownAndTrackingOffAndBack()
    {
        Play.Load(1);
        // The lost report comes after the slider has disabled the image target, and the stub
        // tracker drops reports while a target is disabled, so the model stays in the orbit view;
        // the tips stay hidden.
        Play.Do("found", ArKnobOn, "lost");
        Assert.True(Play.Get<Camera>("OrbitCamera").enabled);
        Assert.False(Play.Get<ImageTargetBehaviour>("ImageTarget").enabled);
        Assert.NotNull(Play.Find("Model"));
        Assert.Null(Play.Find("tip1"));
        // Switching back re-enables tracking and hides the model until a new found.
        Play.Do(ArKnobOff);
        Assert.False(Play.Get<Camera>("OrbitCamera").enabled);
        Assert.True(Play.Get<ImageTargetBehaviour>("ImageTarget").enabled);
        Assert.Null(Play.Find("Model"));
        Play.Do("found");
        Assert.NotNull(Play.Find("Model"));
    }

    [Fact]
    public void TheOrbitCameraTurnsOnADragAndMovesOnAPinchWithinThePhasesLimits()
    {
        Play.Load(2);
        // Pinching one way puts the orbit camera 130 units from the target and the other way 45;
        // the test takes these as this phase's limits.
        Play.Do(ArKnobOn, "pinch 600 100");
        Near(130, Vector3.Distance(Play.At("OrbitCamera"), Play.At("ImageTarget")));
        Play.Do("pinch 100 600");
        Near(45, Vector3.Distance(Play.At("OrbitCamera"), Play.At("ImageTarget")));
        Vector3 before = Play.At("OrbitCamera");
        // A drag turns the camera round the target and keeps the distance.
        Play.Do("drag 700 500 900 450");
        Assert.True(Play.At("OrbitCamera") != before);
        Near(45, Vector3.Distance(Play.At("OrbitCamera"), Play.At("ImageTarget")));
    }

    [Fact]
    public void TheTipsSliderShowsTheNineTipsFacingTheCameraAndScaledByItsDistance()
    {
        Play.Load(1);
        Play.Do("found", "wait 0.1", TipsKnobOn);
        Transform camera = Play.Find("ARCamera").transform;
        // Each tip faces the camera, with its forward opposite the camera's, and its scale is the
        // camera's distance from the origin over 33.3.
        for (int i = 1; i <= 9; i++)
        {
            Transform tip = Play.Find("tip" + i).transform;
            Near(-1, Vector3.Dot(tip.forward, camera.forward));
            Near(Vector3.Distance(camera.position, Vector3.zero) / 33.3f, tip.localScale.x);
        }
        // Moved to (0, 120, −120), about 169.7 units out, the tips rescale within a frame to about
        // 5.10.
        camera.position = new Vector3(0, 120, -120);
        Play.Do("wait 0.1");
        Near(Vector3.Distance(camera.position, Vector3.zero) / 33.3f, Play.Find("tip5").transform.localScale.y);
    }

    [Fact]
    public void ArticlesOpenLeadToEachOtherResizeLinkAndClose()
    {
        Play.Load(1);
        // With the article open, the model stays hidden even though the target is found.
        Play.Do(Tap, "check AboutUs", "found");
        Assert.NotNull(Play.Find("TextUs1"));
        Assert.Null(Play.Find("AboutUs"));
        Assert.Null(Play.Find("Navigation"));
        Assert.NotNull(Play.Find("Back"));
        Assert.Null(Play.Find("Model"));
        // The font size steps through three texts: increases go 1→2→3 and a third increase stays
        // at 3, while three decreases end at 1.
        Play.Do("send Article OnIncreaseFontSizeButton");
        Assert.NotNull(Play.Find("TextUs2"));
        Play.Do("send Article OnIncreaseFontSizeButton", "send Article OnIncreaseFontSizeButton");
        Assert.NotNull(Play.Find("TextUs3"));
        Play.Do("send Article OnDecreaseFontSizeButton", "send Article OnDecreaseFontSizeButton", "send Article OnDecreaseFontSizeButton");
        Assert.NotNull(Play.Find("TextUs1"));
        // Play.Do returns the printed output, so an opened url shows as an OpenURL line from the
        // stub.
        Assert.Contains("OpenURL: http://publisher.example/upload/about-company.pdf", Play.Do("send WorkPanel OnURLButton"));
        Play.Do("check ToAboutProject");
        Assert.NotNull(Play.Find("TextProject1"));
        Assert.Null(Play.Find("TextUs1"));
        Assert.Contains("anniversary-company.pdf", Play.Do("send WorkPanel OnURLButton"));
        Play.Do("check ToAboutUs");
        Assert.NotNull(Play.Find("TextUs1"));
        Transform scroll = Play.Find("Scroll").transform;
        // The scroll is nudged off its rest place; turning to portrait puts it back within a
        // frame.
        Vector3 rest = scroll.localPosition;
        scroll.localPosition = rest + new Vector3(0, 0.5f, 0);
        Play.Do("turn Portrait", "wait 0.1");
        Assert.True(scroll.localPosition == rest);
        Play.Do("send WorkPanel closeArticleButton");
        Assert.Null(Play.Find("Article"));
        Assert.NotNull(Play.Find("AboutUs"));
        Assert.NotNull(Play.Find("Navigation"));
    }

    [Fact]
    public void TheFindTargetHintShowsWhileLostAndOpensTheMarkersUrlButNotUnderAnArticle()
    {
        Play.Load(1);
        // Found hides the hint, and its button opens nothing; lost shows the hint, and its button
        // opens the marker's url unless an article is open.
        Play.Do("found");
        Assert.Null(Play.Find("Label"));
        Assert.DoesNotContain("OpenURL", Play.Do("send FindTarget OnOpenMarkerButton"));
        Play.Do("lost");
        Assert.NotNull(Play.Find("Label"));
        Assert.Contains("OpenURL: http://publisher.example/upload/marker.pdf", Play.Do("send FindTarget OnOpenMarkerButton"));
        Play.Do(Tap, "check AboutUs");
        Assert.DoesNotContain("OpenURL", Play.Do("send FindTarget OnOpenMarkerButton"));
    }

    [Fact]
    public void ATouchShowsTheInterfaceAndFiveIdleSecondsAddingUpAcrossTouchesHideIt()
    {
        Play.Load(1);
        Assert.Null(Play.Find("GUI"));
        // The second tap doesn't restart the count: 3 + 1.9 = 4.9 idle seconds keep the interface,
        // and 0.2 more passes 5 and hides it.
        Play.Do(Tap, "wait 3", Tap, "wait 1.9");
        Assert.NotNull(Play.Find("GUI"));
        Play.Do("wait 0.2");
        Assert.Null(Play.Find("GUI"));
    }

    [Fact]
    public void TheScreenshotIsWrittenAndPostedToFacebookSigningInFirstAndTheStatusToTwitter()
    {
        // The screenshot goes to a fresh folder, since persistentDataPath is static and the stub
        // otherwise uses one shared temp folder.
        string folder = Directory.CreateTempSubdirectory().FullName;
        Application.persistentDataPath = folder;
        Play.Load(1);
        Assert.False(FacebookCombo.isSessionValid());
        // Facebook's post list is shared across tests, so posts are counted from here.
        int posts = Facebook.instance.posts.Count;
        // Not signed in, the paste signs in first; the 1.5 seconds cover that and the screenshot,
        // which is written at the end of a frame.
        string output = Play.Do("send WorkPanel PasteScreenshotOnFacebook", "wait 1.5");
        byte[] png = File.ReadAllBytes(Path.Combine(folder, WorkPanel.screenshotFilename));
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.True(FacebookCombo.isSessionValid());
        Assert.Equal(posts + 1, Facebook.instance.posts.Count);
        Assert.Contains("with an image of " + png.Length + " bytes", output);
        // Signed in, an app with no screenshot yet posts its first once it is written.
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(folder, "empty")).FullName;
        Play.Load(1);
        Play.Do("send WorkPanel PasteScreenshotOnFacebook", "wait 0.1");
        Assert.Equal(posts + 2, Facebook.instance.posts.Count);
        // A new screenshot is posted, not the one before it.
        Screen.width = 640;
        output = Play.Do("send WorkPanel PasteScreenshotOnFacebook", "wait 0.1");
        Screen.width = 1280;
        long length = new FileInfo(Path.Combine(Application.persistentDataPath, WorkPanel.screenshotFilename)).Length;
        Assert.Contains("with an image of " + length + " bytes", output);
        Assert.Contains("Twitter status posted: cccb 75!", Play.Do("send WorkPanel PasteScreenshotOnTwitter", "wait 1.5"));
        Directory.Delete(folder, true);
    }

    [Fact]
    public void TheScreenControllerMovesAndScalesABatchToItsTargetsAndCallsBackOnce()
    {
        Play.Load(4);
        var screen = Play.Get<ScreenController>("EBlockManager");
        // The third object is already at its place and size.
        GameObject[] batch = { new GameObject("a"), new GameObject("b"), new GameObject("c") };
        int shifted = 0, scaled = 0;
        Vector3[] places = { new Vector3(10, 0, 0), new Vector3(0, 3, -4), Vector3.zero };
        Vector3[] sizes = { new Vector3(3, 1, 1), new Vector3(2, 2, 2), Vector3.one };
        // The shift takes 1 second and the scale 0.5, so both are done by 1.5 seconds; each
        // callback runs once for the whole batch, not once per object, and the values land exactly
        // on their targets.
        screen.ShiftWithCallback(() => shifted++, places, 1, batch);
        screen.ScaleWithCallback(() => scaled++, sizes, 0.5f, batch);
        Play.Do("wait 1.5");
        Assert.Equal(new[] { 1, 1 }, new[] { shifted, scaled });
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(places[i], batch[i].transform.position);
            Assert.Equal(sizes[i], batch[i].transform.localScale);
        }
    }

    [Fact]
    public void SceneEffectsTurnBlinkScrollAndKeepTheBookletSquare()
    {
        Play.Load(1);
        // After one second the rotor has turned about 10 degrees, the water, steam and belt
        // textures have scrolled about one unit, and the booklet's y scale is exactly 2.
        Play.Do("found", "wait 1");
        Near(10, Play.Find("Rotor").transform.eulerAngles.y, 0.5f);
        Near(1, Play.Get<Renderer>("Water").sharedMaterial.mainTextureOffset.x, 0.05f);
        Near(1, Play.Get<Renderer>("Steam").sharedMaterial.mainTextureOffset.y, 0.05f);
        Vector2 belt = Play.Get<Renderer>("Belt").sharedMaterial.mainTextureOffset;
        Near(1, belt.x, 0.05f);
        Near(1, belt.y, 0.05f);
        Assert.Equal(2, Play.Find("Booklet").transform.localScale.y);
        var beacon = Play.Get<Renderer>("Beacon");
        bool state = beacon.enabled;
        // Waits up to 50 seconds, a second at a time, for the beacon to flip.
        for (int second = 0; second <= 50 && beacon.enabled == state; second++)
            Play.Do("wait 1");
        Assert.NotEqual(state, beacon.enabled);
    }

    [Fact]
    public void TheVuforiaFactoryAddsTheConcreteBehavioursAndTheMaskAndTurnOffsTakeTheirMeshes()
    {
        Play.Load(1);
        IBehaviourComponentFactory factory = BehaviourComponentFactory.Instance;
        // Loading the level installs the project's factory; each Add returns the concrete
        // behaviour for its abstract type.
        Assert.IsType<VuforiaBehaviourComponentFactory>(factory);
        var go = new GameObject("Vuforia");
        Assert.IsType<MaskOutBehaviour>(factory.AddMaskOutBehaviour(go));
        Assert.IsType<VirtualButtonBehaviour>(factory.AddVirtualButtonBehaviour(go));
        Assert.IsType<TurnOffBehaviour>(factory.AddTurnOffBehaviour(go));
        Assert.IsType<ImageTargetBehaviour>(factory.AddImageTargetBehaviour(go));
        Assert.IsType<MarkerBehaviour>(factory.AddMarkerBehaviour(go));
        Assert.IsType<MultiTargetBehaviour>(factory.AddMultiTargetBehaviour(go));
        Assert.IsType<CylinderTargetBehaviour>(factory.AddCylinderTargetBehaviour(go));
        Assert.IsType<WordBehaviour>(factory.AddWordBehaviour(go));
        Play.Do("found");
        // Once found, the mask's renderer holds its mask material twice, the placeholder has lost
        // its mesh renderer and mesh filter, and the word has lost its mesh renderer and its
        // children.
        var mask = Play.Get<MaskOutBehaviour>("Mask");
        Assert.Equal(new[] { mask.maskMaterial, mask.maskMaterial }, mask.GetComponent<Renderer>().sharedMaterials);
        Assert.Null(Play.Get<MeshRenderer>("Placeholder"));
        Assert.Null(Play.Get<MeshFilter>("Placeholder"));
        Assert.Null(Play.Get<MeshRenderer>("Word"));
        Assert.Equal(0, Play.Find("Word").transform.childCount);
    }

    [Fact]
    public void TheUrlButtonOpensItsUrl()
    {
        Play.Load(1);
        // The tap shows the interface before the Site button's message is sent.
        Assert.Contains("OpenURL: http://publisher.example/", Play.Do(Tap, "send Site OpenURL"));
    }

    [Fact]
    public void TheArticlePanelLaysOutFromTheActiveHeightAndTheScreen()
    {
        // With an active height of 720 on the default 1280 by 720 screen and offsets of 50, the
        // background comes out at the screen's size and the draggable panel 10 larger each way.
        // The expected positions match half the draggable size plus the given offset: −1290/2 + 20
        // = −625 and 730/2 + 30 = 395; the scroll sits at (645 + 20, 365).
        var panel = new ArticlePanel(720);
        Vector2 background = panel.GetBackgroundSize(new Offset(50, 50, 50, 50));
        Assert.Equal(new[] { 1280f, 720f }, new[] { background.x, background.y });
        Vector2 draggable = panel.GetDraggablePanelSize(background);
        Assert.Equal(new[] { 1290f, 730f }, new[] { draggable.x, draggable.y });
        Assert.Equal(-625, panel.GetTexturePositionX(draggable.x, 20));
        Assert.Equal(395, panel.GetTexturePositionY(draggable.y, 30));
        Assert.Equal(1290, panel.GetTextureWidth(draggable.x));
        Vector2 scroll = panel.GetScrollPosition(draggable), close = panel.GetCloseButtonPosition(draggable);
        Assert.Equal(new[] { 665f, 365f, 665f, 395f }, new[] { scroll.x, scroll.y, close.x, close.y });
    }
}
