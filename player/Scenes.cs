/*
 * The host's part that Unity's scene files play in the app: builds scene 0 (the splash loader) and
 * scenes 1 to 4 (the phases) in code, each field wired as the scripts use it. Objects are made in an
 * order that lets each Start find what it reads.
 */
using System.Collections.Generic;
using Plant.UI.Article;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Levels 1 to 4 share one builder, which tells them apart by Application.loadedLevel.
    /// LoadLevel sets that value before it calls the builder.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, BuildSplash);
        for (int level = 1; level <= 4; level++)
            Engine.RegisterScene(level, BuildPhase);
    }

    /// <summary>
    /// The parent is set before the position, so x, y and z are local to the parent; for a root
    /// object they are world coordinates.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Called with no materials, it gives the renderer an empty material list.
    /// </summary>
    private static GameObject Mesh(GameObject go, params Material[] materials)
    {
        go.AddComponent<MeshRenderer>().sharedMaterials = materials;
        return go;
    }

    private static T Add<T>(string name, GameObject parent, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Make(name, parent, x, y, z).AddComponent<T>();
    }

    /// <summary>A root whose children 1, 2, 3 … are the points, as Dispatcher reads them.</summary>
    private static GameObject Route(string name, GameObject parent, params Vector3[] points)
    {
        // The root sits on the first point, and each child is placed relative to it. With an
        // unrotated, unscaled parent at the origin, every child lands on its point: for
        // TrainRoute1, child 2 is at local (30, 0, 2), which is world (-50, 0, 72). Child 1 sits
        // on the root itself.
        GameObject root = Make(name, parent, points[0].x, points[0].y, points[0].z);
        for (int i = 0; i < points.Length; i++)
            Make((i + 1).ToString(), root, points[i].x - points[0].x, points[i].y - points[0].y, points[i].z - points[0].z);
        return root;
    }

    private static Vector3 P(float x, float y, float z)
    {
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// The checkbox sends functionName to the receiver when its state changes. Passing active false
    /// hides it, and a hidden checkbox's script does not wake until the checkbox is shown.
    /// </summary>
    private static UICheckbox Checkbox(string name, GameObject parent, GameObject receiver, string functionName, bool active = true)
    {
        var box = Add<UICheckbox>(name, parent);
        box.eventReceiver = receiver;
        box.functionName = functionName;
        box.gameObject.SetActive(active);
        return box;
    }

    private static void BuildSplash()
    {
        var splash = new GameObject("Splash");
        splash.AddComponent<SceneDelayLoader>();
        var anim = splash.AddComponent<LoaderAnim>();
        anim.tex = splash.AddComponent<UITexture>();
        // The three frames are named Frame1 to Frame3, and show prints that name for the splash's
        // texture.
        anim.frames = new[] { new Texture2D(64, 64), new Texture2D(64, 64), new Texture2D(64, 64) };
        for (int i = 0; i < 3; i++)
            anim.frames[i].name = "Frame" + (i + 1);
    }

    private static void BuildPhase()
    {
        // LoadLevel has already set this to the level being built; it decides the car prefabs
        // below.
        int level = Application.loadedLevel;

        // The AR camera sits at (0, 60, -60) and pitches down 45 degrees. It therefore looks along
        // about (0, -0.71, 0.71), straight at the origin, where the ImageTarget is made.
        GameObject arCameraObject = Make("ARCamera", null, 0, 60, -60);
        arCameraObject.transform.rotation = Quaternion.Euler(45, 0, 0);
        var arCamera = arCameraObject.AddComponent<Camera>();
        arCameraObject.AddComponent<QCARBehaviour>();
        arCameraObject.AddComponent<ComponentFactoryStarterBehaviour>();

        // The orbit camera's target is set below, once the ImageTarget exists.
        var orbit = Add<CameraOrbit>("OrbitCamera", null);
        orbit.transform.rotation = Quaternion.Euler(30, 0, 0);
        var orbitCamera = orbit.gameObject.AddComponent<Camera>();
        orbit.minDistance = new List<float> { 40, 45, 50, 55 };
        orbit.maxDistance = new List<float> { 120, 130, 140, 150 };

        // The printed target and the model that shows on it.
        GameObject target = Make("ImageTarget", null);
        // The object must keep the name ImageTarget, which the found and lost commands look up.
        // The handler made here is the one that the panels below are wired to.
        target.AddComponent<ImageTargetBehaviour>();
        var handler = target.AddComponent<DefaultTrackableEventHandler>();
        target.AddComponent<MeshRenderer>();
        orbit.target = target.transform;
        // The model is a child of the target, so it moves with the target; EBlockManager gets it
        // as rootObject below.
        GameObject model = Make("Model", target);
        Mesh(Make("Reactor", model, 0, 5, 0), new Material());
        Mesh(Make("Hall", model, 20, 3, 10), new Material());
        var tips = new GameObject[9];
        // Nine tips stand in a row at height 15, with x from -40 to 40 in steps of 10. Each Tip
        // gets the AR camera's transform as its target, and WorkPanel gets the array as
        // tipsPhases.
        for (int i = 0; i < 9; i++)
        {
            tips[i] = Mesh(Make("tip" + (i + 1), model, -40 + 10 * i, 15, 0));
            tips[i].AddComponent<Tip>().target = arCameraObject.transform;
        }
        Mesh(Make("Rotor", model, -20, 10, 20)).AddComponent<RotatorAK>();
        Mesh(Make("Beacon", model, 0, 20, 0)).AddComponent<RandomOnOff>();
        Mesh(Make("Water", model, 30, 0, -20), new Material()).AddComponent<ScrollUVX>();
        Mesh(Make("Steam", model, 0, 25, 0), new Material()).AddComponent<ScrollUVY>();
        Mesh(Make("Belt", model, -30, 1, -20), new Material()).AddComponent<ScrollUVs>();
        GameObject booklet = Mesh(Make("Booklet", model, 40, 1, 30));
        // The booklet is scaled 2 in x, so show prints a scale for it.
        booklet.transform.localScale = new Vector3(2, 1, 1);
        booklet.AddComponent<Buklet>();
        // The mask's renderer holds two materials, and the behaviour gets a third one as
        // maskMaterial.
        var mask = Mesh(Make("Mask", model, 10, 0, 10), new Material(), new Material()).AddComponent<MaskOutBehaviour>();
        mask.maskMaterial = new Material();
        GameObject placeholder = Mesh(Make("Placeholder", model, -10, 0, 10));
        placeholder.AddComponent<MeshFilter>();
        placeholder.AddComponent<TurnOffBehaviour>();
        GameObject word = Mesh(Make("Word", model, -10, 0, 30));
        Mesh(Make("Text", word));
        word.AddComponent<TurnOffWordBehaviour>();
        // Plane and FireWorks hang on the target rather than the model, so they lie outside
        // rootObject.
        GameObject plane = Mesh(Make("Plane", target));
        GameObject fireWorks = Mesh(Make("FireWorks", target, 0, 40, 0));

        // Traffic: routes, zones, prefabs, and the dispatcher that runs them.
        GameObject routes = Make("Routes", null);
        // Each train route runs x from -80 to 70 in steps of 30, with z swinging 2 units between
        // points; route 2 lies 10 units further in z.
        GameObject[] trainRoutes =
        {
            Route("TrainRoute1", routes, P(-80, 0, 70), P(-50, 0, 72), P(-20, 0, 70), P(10, 0, 72), P(40, 0, 70), P(70, 0, 72)),
            Route("TrainRoute2", routes, P(-80, 0, 80), P(-50, 0, 82), P(-20, 0, 80), P(10, 0, 82), P(40, 0, 80), P(70, 0, 82))
        };
        var planeRoutes = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var points = new Vector3[6];
            for (int k = 0; k < 6; k++)
            {
                // Point k lies 60k degrees round the y axis, and route i (counting from 0) has
                // radius 30 + 10i and height 30 + 5i. PlaneRoute1's second point is (30 sin 60,
                // 30, 30 cos 60), about (26, 30, 15), and the six points form a hexagon.
                Vector3 around = Quaternion.Euler(0, 60 * k, 0) * Vector3.forward;
                points[k] = around * (30 + 10 * i) + Vector3.up * (30 + 5 * i);
            }
            planeRoutes[i] = Route("PlaneRoute" + (i + 1), routes, points);
        }
        // Roads of unlike lengths, so that no two cars end in one frame. Road 2 begins on road 1's
        // lane and turns off onto its own after the stop zone, so that its cars queue behind road 1's.
        var roads = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // For roads 1 to 6, z is -50, -30, -10, 10, 30 and 50, and the end x is 40 + 6i, from
            // 40 to 70. Road 2's lane is -50, so its first three points match road 1's; it then
            // bends out to (20, 0, -28) and ends at (46, 0, -30).
            float z = -50 + 20 * i, lane = i == 1 ? -50 : z;
            roads[i] = Route("Road" + (i + 1), routes, P(-60, 0, lane), P(-30, 0, lane + 2), P(0, 0, lane), P(20, 0, z + 2), P(40 + 6 * i, 0, z));
        }
        // The stop zone sits one unit from the point (0, 0, -50) that roads 1 and 2 share as their
        // third point, and its radius of 1 just reaches that point.
        GameObject stopZone = Make("StopZone", routes, 0, 0, -49);
        stopZone.layer = 11;
        stopZone.AddComponent<SphereCollider>().radius = 1;
        // Eight conveyor points sit at height 2, with x from -60 to 80 in steps of 20 and z
        // swinging between -90 and -92.
        GameObject conveyor = Route("Conveyor", routes, P(-60, 2, -90), P(-40, 2, -92), P(-20, 2, -90), P(0, 2, -92),
            P(20, 2, -90), P(40, 2, -92), P(60, 2, -90), P(80, 2, -92));
        // Only entries 1 to 3 are filled below; entry 0 and entries 4 to 10 stay null.
        var boxFinishPoints = new Bezier[11];
        for (int n = 1; n <= 3; n++)
        {
            // The finish zones lie at x -20, 20 and 60, half a unit from the conveyor points
            // there, whose z is -90, on layers 13, 14 and 15.
            float x = -60 + 40 * n;
            GameObject zone = Make("FinishZone" + n, routes, x, 2, -90.5f);
            zone.layer = 12 + n;
            zone.AddComponent<SphereCollider>().radius = 0.5f;
            // Each finish route starts at z -88.5 and runs out to z -116. Its Bezier takes the
            // five children as control points, found by the names 1 to 5 that Route gave them.
            GameObject finish = Route("BoxFinish" + n, routes, P(x, 2, -88.5f), P(x, 2, -92.5f), P(x, 2, -100), P(x + 2, 2, -108), P(x, 2, -116));
            boxFinishPoints[n] = finish.AddComponent<Bezier>();
            boxFinishPoints[n].controlPoints = new GameObject[5];
            for (int k = 0; k < 5; k++)
                boxFinishPoints[n].controlPoints[k] = finish.transform.Find((k + 1).ToString()).gameObject;
        }

        GameObject prefabs = Make("Prefabs", null);
        // Prefabs is deactivated before its children are made, so none of the prefab scripts wake.
        // Instantiate gives a copy no parent, and the prefab's own activeSelf is true, so its
        // copies do wake.
        prefabs.SetActive(false);
        var train = Add<Train>("Train", prefabs);
        train.chochoAnimationStateName = "ChooChoo";
        train.wagons = new GameObject[3];
        train.animators = new Animator[3];
        for (int i = 0; i < 3; i++)
        {
            // Loco stands at z 0, Wagon1 at -6 and Wagon2 at -12, and each of them gets its own
            // Animator.
            train.wagons[i] = Mesh(Make(i == 0 ? "Loco" : "Wagon" + i, train.gameObject, 0, 0, -6 * i));
            train.animators[i] = train.wagons[i].AddComponent<Animator>();
        }
        // Level 2 gets six cars with AutoScene2, and every other level gets two with Auto. Each
        // car is on layer 9, with a radius-2 collider and an Eye 1.5 units ahead in local z.
        var cars = new GameObject[level == 2 ? 6 : 2];
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i] = Mesh(Make("Car" + (i + 1), prefabs));
            cars[i].layer = 9;
            cars[i].AddComponent<SphereCollider>().radius = 2;
            Auto auto = level == 2 ? cars[i].AddComponent<AutoScene2>() : cars[i].AddComponent<Auto>();
            auto.eye = Make("Eye", cars[i], 0, 0, 1.5f);
        }
        var airplanes = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            airplanes[i] = Mesh(Make("Airplane" + (i + 1), prefabs));
            airplanes[i].AddComponent<Boing>();
        }
        GameObject box = Mesh(Make("Box", prefabs));
        box.AddComponent<Box>();

        GameObject dispatcherObject = Make("Dispatcher", null);
        // The factory is added before the dispatcher on the same object, so it wakes and starts
        // first.
        var factory = dispatcherObject.AddComponent<TransportFactory>();
        factory.trainPrefabs = new[] { train.gameObject };
        factory.autoPrefabs = cars;
        factory.boingPrefabs = airplanes;
        factory.boxPrefabs = new[] { box };
        var dispatcher = dispatcherObject.AddComponent<Dispatcher>();
        dispatcher.factory = factory;
        dispatcher.trainWaypointRoots = trainRoutes;
        dispatcher.boingWaypointRoots = planeRoutes;
        dispatcher.autoWaypointRoots = roads;
        dispatcher.boxWaypointRoot = conveyor;
        dispatcher.boxFinishPoints = boxFinishPoints;

        var eBlockManager = Add<EBlockManager>("EBlockManager", null);
        // ScreenController and SwypeController share EBlockManager's object, so a message sent to
        // that object reaches every one of the three scripts that has the method.
        var screenController = eBlockManager.gameObject.AddComponent<ScreenController>();
        eBlockManager.gameObject.AddComponent<SwypeController>();
        eBlockManager.fireWorks = fireWorks;
        eBlockManager.rootObject = model;
        eBlockManager.plane = plane;
        eBlockManager.dispatcher = dispatcher;
        eBlockManager.screenController = screenController;
        eBlockManager.arCamera = arCamera;
        eBlockManager.orbitCamera = orbitCamera;
        orbit.eblockManager = eBlockManager;

        // The interface, seen by an orthographic camera: one world unit is 360 screen pixels.
        var uiCamera = Add<Camera>("UICamera", null, 0, 0, -10);
        uiCamera.orthographic = true;
        // An orthographicSize of 1 shows 2 units of height, and 720 / 2 gives 360 pixels a unit.
        // The sliders at x -1.5 are thus 540 pixels left of centre, or 100 pixels from the left
        // edge of a 1280-pixel screen.
        uiCamera.orthographicSize = 1;
        // WorkPanel's object is made now, bare, so the checkboxes below can name it as their
        // receiver; its script is added last.
        GameObject workPanelObject = new GameObject("WorkPanel");
        GameObject gui = Make("GUI", null);
        var root = gui.AddComponent<UIRoot>();
        var arSlider = Add<sliderController>("ARSlider", gui, -1.5f, 0.75f);
        var tipsSlider = Add<sliderController>("TipsSlider", gui, -1.5f, 0.25f);
        foreach (sliderController slider in new[] { arSlider, tipsSlider })
        {
            slider.guiCamera = uiCamera;
            slider.toggleKnob = Make("Knob", slider.gameObject);
            // A 0.25-unit knob collider is 90 pixels square on screen.
            slider.toggleKnob.AddComponent<BoxCollider2D>().size = new Vector2(0.25f, 0.25f);
        }
        UICheckbox aboutUs = Checkbox("AboutUs", gui, workPanelObject, "OnAboutUsCB");
        UICheckbox aboutProject = Checkbox("AboutProject", gui, workPanelObject, "OnAboutProjectCB");
        var facebook = Add<UIButton>("Facebook", gui);
        var changeView = Add<UIButton>("ChangeView", gui);
        var articleUrl = Add<UIButton>("ArticleURL", gui);
        // ArticleURL, ZoomIn, ZoomOut and Back start hidden, and WorkPanel gets each of them
        // below.
        articleUrl.gameObject.SetActive(false);
        GameObject zoomIn = Make("ZoomIn", gui), zoomOut = Make("ZoomOut", gui), back = Make("Back", gui);
        foreach (GameObject button in new[] { zoomIn, zoomOut, back })
            button.SetActive(false);
        var navigation = Add<NavigationPanel>("Navigation", gui);
        navigation.eBlockManager = eBlockManager;
        // The four phase checkboxes send ButtonFirst to ButtonFourth to the EBlockManager object.
        navigation.firstPhaseCB = Checkbox("Phase1", navigation.gameObject, eBlockManager.gameObject, "ButtonFirst");
        navigation.secondPhaseCB = Checkbox("Phase2", navigation.gameObject, eBlockManager.gameObject, "ButtonSecond");
        navigation.thirdPhaseCB = Checkbox("Phase3", navigation.gameObject, eBlockManager.gameObject, "ButtonThird");
        navigation.fourthPhaseCB = Checkbox("Phase4", navigation.gameObject, eBlockManager.gameObject, "ButtonFourth");

        var article = Add<ArticlePanelBehaviour>("Article", gui);
        article.root = root;
        article.background = Add<UISprite>("Background", article.gameObject, -0.8f, -0.6f);
        article.draggablePanel = Add<UIPanel>("Scroll", article.gameObject);
        article.uiDraggablePanel = article.draggablePanel.gameObject.AddComponent<UIDraggablePanel>();
        // The page texture and the six texts below are all children of the Scroll panel.
        article.textureManager = Add<ArticleTextureManager>("Pages", article.draggablePanel.gameObject);
        Add<UITexture>("Page", article.textureManager.gameObject);
        article.scrollBar = Add<UIScrollBar>("ScrollBar", article.gameObject);
        var texts = new GameObject[6];
        string[] textNames = { "TextUs1", "TextUs2", "TextUs3", "TextProject1", "TextProject2", "TextProject3" };
        for (int i = 0; i < 6; i++)
        {
            texts[i] = Make(textNames[i], article.draggablePanel.gameObject);
            // All six texts start hidden.
            texts[i].SetActive(false);
        }
        article.textUS1 = texts[0];
        article.textUS2 = texts[1];
        article.textUS3 = texts[2];
        article.textP1 = texts[3];
        article.textP2 = texts[4];
        article.textP3 = texts[5];
        // These two checkboxes start hidden inside the article.
        UICheckbox toAboutProject = Checkbox("ToAboutProject", article.gameObject, workPanelObject, "OnAboutProjectFromAboutUs", false);
        UICheckbox toAboutUs = Checkbox("ToAboutUs", article.gameObject, workPanelObject, "OnAboutUsFromAboutProject", false);
        // The article is hidden only after all its children exist, and none of their scripts wake
        // until it is shown.
        article.gameObject.SetActive(false);
        Add<URLButton>("Site", gui).url = "http://publisher.example/";

        // GUIValve and FindTarget are root objects outside GUI.
        var valve = Add<GUIValve>("GUIValve", null);
        valve.gui = gui;
        article.valve = valve;

        var findTarget = Add<FindTargetPanel>("FindTarget", null);
        findTarget.article = article.gameObject;
        findTarget.label = Make("Label", findTarget.gameObject);
        findTarget.sprite = Add<UISprite>("Sprite", findTarget.gameObject).gameObject;
        findTarget.url = "http://publisher.example/upload/marker.pdf";
        findTarget.trackableEventHandler = handler;

        // WorkPanel joins it all; it is made last, so that it starts last.
        var workPanel = workPanelObject.AddComponent<WorkPanel>();
        workPanel.arController = arSlider;
        workPanel.tipsController = tipsSlider;
        tipsSlider.workPanelAllow = workPanel;
        // The ImageTarget's handler is the only one in the array.
        workPanel.trackableEventHandlers = new[] { handler };
        workPanel.arCamera = arCamera;
        workPanel.orbitCamera = orbitCamera;
        workPanel.eBlockManager = eBlockManager;
        workPanel.articlePanel = article;
        workPanel.findTargetPanel = findTarget;
        workPanel.navigationPanel = navigation.gameObject;
        workPanel.aboutUsCB = aboutUs;
        workPanel.aboutProjectCB = aboutProject;
        workPanel.aboutProjectFromInside = toAboutProject;
        workPanel.aboutUsFromInside = toAboutUs;
        workPanel.changeView = changeView;
        workPanel.fb = facebook;
        workPanel.tipsPhases = tips;
        workPanel.zoomInButton = zoomIn;
        workPanel.zoomOutButton = zoomOut;
        workPanel.backButton = back;
        workPanel.urlButton = articleUrl;
        workPanel.scrollBar = article.scrollBar;
        // These back references need the WorkPanel script, so they come after it.
        findTarget.workPanel = workPanel;
        handler.eBlockManager = eBlockManager;
        handler.workPanel = workPanel;
        handler.findTargetPanel = findTarget;
        eBlockManager.workPanel = workPanel;
    }
}
