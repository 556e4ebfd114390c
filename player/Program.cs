/*
 * The player: does the host's part that Unity plays for the scripts. It registers the scene
 * builders, loads scene 0 as the app does at launch, and runs frames at 30 per second of game time
 * on commands read one a line from standard input, or from the file named as its argument.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Every frame advances game time by this step, so "wait 1" runs Math.Round(1 / FrameStep) = 30
    /// frames and "wait 0.5" runs 15. A wait under half a frame, such as 0.01, rounds to 0 and runs
    /// none, and so does a negative one.
    /// </summary>
    public const float FrameStep = 1f / 30;
    /// <summary>
    /// A gesture runs GestureSteps + 2 frames: with 10, that is 12 frames, or 0.4 seconds of game
    /// time.
    /// </summary>
    private const int GestureSteps = 10;

    public static void Main(string[] args)
    {
        // The screen size is set before any scene is built or any command runs. Pinch centres its
        // fingers on it, and the interface camera's scale in Scenes is counted against this
        // 720-pixel height.
        Screen.width = 1280;
        Screen.height = 720;
        // Builders must be registered before LoadLevel, which looks the level up among them.
        // Loading level 0 builds the splash and wakes its scripts, but their Start waits for the
        // first frame that a command runs.
        Scenes.Register();
        Engine.LoadLevel(0);
        // Game time moves only inside commands that run frames (wait, drag and pinch). Lines read
        // between them all happen within one instant of the game.
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
            Execute(line);
    }

    /// <summary>Runs one command; an error is printed and changes nothing.</summary>
    public static bool Execute(string line)
    {
        // Splitting on null separators splits on any whitespace. Dropping empty entries makes a
        // blank or all-space line a no-op that counts as success.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        string error = Run(words);
        if (error != null)
            Console.WriteLine("error: " + error + ": " + line.Trim());
        // Main ignores this result, so the printed error line is the only trace of a failed
        // command.
        return error == null;
    }

    private static string Run(string[] words)
    {
        // Each argument is parsed as a float in the invariant culture, so "0.5" parses and "0,5"
        // does not. numbers[0] stays 0 for the command word. numeric is true when every argument
        // parses, and also when there are none.
        int count = words.Length;
        float[] numbers = new float[count];
        bool numeric = true;
        for (int i = 1; i < count; i++)
            numeric &= float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]);
        switch (words[0])
        {
            case "wait":
                if (count != 2 || !numeric)
                    return "usage: wait SECONDS";
                for (int frames = (int)Math.Round(numbers[1] / FrameStep); frames > 0; frames--)
                    Engine.RunFrame(FrameStep);
                return null;
            case "found":
            case "lost":
                // The error texts here take Find to return only active objects, as Unity's does,
                // so a missing or hidden ImageTarget fails the command.
                GameObject target = GameObject.Find("ImageTarget");
                if (target == null)
                    return "no active ImageTarget";
                // The report goes straight to the target's TrackableBehaviour, as a tracker report
                // would: found stands for TRACKED, and lost for NOT_FOUND.
                target.GetComponent<TrackableBehaviour>().OnTrackerUpdate(
                    words[0] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
                return null;
            case "drag":
                if (count != 5 || !numeric)
                    return "usage: drag X1 Y1 X2 Y2";
                Gesture(new[] { new Vector2(numbers[1], numbers[2]) }, new[] { new Vector2(numbers[3], numbers[4]) });
                return null;
            case "pinch":
                if (count != 3 || !numeric)
                    return "usage: pinch D1 D2";
                // pinch D1 D2 puts two fingers on a horizontal line through the screen centre, D1
                // pixels apart, and moves them until they are D2 apart. At 1280 by 720, pinch 200
                // 400 goes from (540, 360) and (740, 360) to (440, 360) and (840, 360).
                var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
                Vector2 from = new Vector2(numbers[1] / 2, 0), to = new Vector2(numbers[2] / 2, 0);
                Gesture(new[] { centre - from, centre + from }, new[] { centre - to, centre + to });
                return null;
            case "check":
                // Only one or two arguments are allowed, and the second must be on or off.
                if (count < 2 || count > 3 || (count == 3 && words[2] != "on" && words[2] != "off"))
                    return "usage: check NAME [on|off]";
                GameObject checkObject = GameObject.Find(words[1]);
                UICheckbox checkbox = checkObject == null ? null : checkObject.GetComponent<UICheckbox>();
                if (checkbox == null)
                    return "no active checkbox " + words[1];
                // Without on or off, the box toggles. The value goes through the isChecked
                // property rather than a field, so the checkbox's own handling of a change runs.
                checkbox.isChecked = count == 3 ? words[2] == "on" : !checkbox.isChecked;
                return null;
            case "send":
                if (count != 3)
                    return "usage: send NAME METHOD";
                GameObject receiver = GameObject.Find(words[1]);
                if (receiver == null)
                    return "no active object " + words[1];
                receiver.SendMessage(words[2]);
                return null;
            case "turn":
                DeviceOrientation orientation;
                // Numbers are rejected here because Enum.TryParse also accepts digit strings, even
                // ones that name no member, so "turn 3" would otherwise set an unnamed
                // orientation.
                if (count != 2 || numeric || !Enum.TryParse(words[1], out orientation))
                    return "usage: turn ORIENTATION (" + string.Join(", ", Enum.GetNames(typeof(DeviceOrientation))) + ")";
                Input.deviceOrientation = orientation;
                return null;
            case "show":
                if (count > 2)
                    return "usage: show [NAME]";
                // With a name, only that object's subtree is printed, starting at depth 0. Without
                // one, every active root object is printed with its active descendants.
                GameObject shown = count == 2 ? GameObject.Find(words[1]) : null;
                if (count == 2 && shown == null)
                    return "no active object " + words[1];
                foreach (GameObject go in count == 2 ? new[] { shown } : Engine.RootObjects())
                    if (go.activeSelf)
                        Show(go, 0);
                return null;
            default:
                return "unknown command";
        }
    }

    /// <summary>
    /// Fingers go down at from, move to to over several frames, and lift: one frame each for the
    /// touch's Began and Ended phases, and GestureSteps Moved frames between them.
    /// </summary>
    private static void Gesture(Vector2[] from, Vector2[] to)
    {
        // k counts frames: 0 is Began, 1 to GestureSteps are Moved, and GestureSteps + 1 is Ended.
        // For drag 0 0 100 0, step is (10, 0). The touch begins at (0, 0), moves through (10, 0)
        // up to (100, 0) with a delta of (10, 0) each frame, and ends at (100, 0) with no delta,
        // because Math.Min holds k at GestureSteps.
        for (int k = 0; k <= GestureSteps + 1; k++)
        {
            // A new array each frame means a frame's touches never keep values set for the frame
            // before.
            var touches = new Touch[from.Length];
            for (int f = 0; f < from.Length; f++)
            {
                Vector2 step = (to[f] - from[f]) * (1f / GestureSteps);
                touches[f].phase = k == 0 ? TouchPhase.Began : k > GestureSteps ? TouchPhase.Ended : TouchPhase.Moved;
                touches[f].position = from[f] + step * Math.Min(k, GestureSteps);
                touches[f].deltaPosition = touches[f].phase == TouchPhase.Moved ? step : Vector2.zero;
            }
            Input.touches = touches;
            Engine.RunFrame(FrameStep);
        }
        // Clearing the touches afterwards keeps later frames, such as those of a wait, from seeing
        // a finger still down.
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// One line an active object, indented by depth: name, world position, then where it has one a
    /// rotation, a scale, the renderer and its texture offset, the camera, the checkbox, the texture.
    /// </summary>
    private static void Show(GameObject go, int depth)
    {
        Transform t = go.transform;
        // Only values that differ from the defaults are printed: no rotation, a scale of one, a
        // zero texture offset and a missing texture all add nothing to the line.
        string state = t.eulerAngles == Vector3.zero ? "" : " rotation " + t.eulerAngles;
        state += t.localScale == Vector3.one ? "" : " scale " + t.localScale;
        Renderer renderer = go.GetComponent<Renderer>();
        state += renderer == null ? "" : renderer.enabled ? " renderer on" : " renderer off";
        Material material = renderer == null ? null : renderer.sharedMaterial;
        state += material == null || material.mainTextureOffset.magnitude == 0 ? "" : " offset " + material.mainTextureOffset;
        Camera camera = go.GetComponent<Camera>();
        state += camera == null ? "" : camera.enabled ? " camera on" : " camera off";
        UICheckbox checkbox = go.GetComponent<UICheckbox>();
        state += checkbox == null ? "" : checkbox.isChecked ? " checked" : " unchecked";
        UITexture texture = go.GetComponent<UITexture>();
        state += texture == null || texture.mainTexture == null ? "" : " texture " + texture.mainTexture.name;
        Console.WriteLine(new string(' ', 2 * depth) + go.name + " " + t.position + state);
        // Only active children are visited, so a hidden object's whole subtree is left out, even
        // its active children.
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf)
                Show(child.gameObject, depth + 1);
    }
}
