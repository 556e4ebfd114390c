/*
 * Stand-in for the NGUI interface library, which no registry serves: the widgets that the scripts
 * use, keeping the state that they set. Nothing is drawn.
 */
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISprite : UIWidget
{
}

public class UIButton : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
    public int activeHeight = 720;
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
}

public class UIScrollBar : MonoBehaviour
{
    public float scrollValue;
}

public class UIDraggablePanel : MonoBehaviour
{
    private Vector3 restPosition;
    private bool awake;

    private void Awake()
    {
        restPosition = transform.localPosition;
        awake = true;
    }

    /// <summary>Puts the panel's content back where it was when it woke.</summary>
    public void ResetPosition()
    {
        if (awake)
            transform.localPosition = restPosition;
    }
}

public class UICheckbox : MonoBehaviour
{
    public GameObject eventReceiver;
    public string functionName;

    private bool checkedState;

    /// <summary>A new value is sent as functionName to eventReceiver.</summary>
    public bool isChecked
    {
        get { return checkedState; }
        set
        {
            if (checkedState == value)
                return;
            checkedState = value;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                eventReceiver.SendMessage(functionName, value);
        }
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}
