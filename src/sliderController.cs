/*
 * Drives a two-state slide switch. Each frame it checks whether a touch, or the mouse when
 * useMouse is set, is on the knob and dragging toward the other side. If so, it steps the knob
 * across and settles it in the new state. Settling resets the animation, snaps the knob to its
 * edge, then raises slideActionState and slideAction. An optional WorkPanel can block input.
 */
using System;
using UnityEngine;

public class sliderController : MonoBehaviour
{
    #region public variable
    public Camera guiCamera;
    public GameObject toggleKnob;

    /// <summary>
    /// Half of the knob's travel: the knob rests this far left of its starting position when off
    /// and this far right when on.
    /// </summary>
    public float backWidth = 0.0285f;
    #endregion

    #region private 
    private bool state; //false : отключено, true : включено
    private bool useMouse;// для тестирования только
    private bool isAnimating;
    private int animFrame;
    private int animFrames;
    /// <summary>
    /// Direction of the running animation: 1 toward on, -1 toward off, 0 when idle.
    /// </summary>
    private float animateDelta;
    private float mouseDeltaKoeff = 20.0f;
    private float deltaPercent = 3.0f;

    private Vector3 startPosition;//центральная кнопка

    public WorkPanel workPanelAllow;//чтоб полудкнопку можно было нажимать лишь определенное время
    private float xAnimStep = 0.5f;
    #endregion

    #region events
    public Action<bool> slideActionState;// состояние слайдера  true - включено - с зеленой лампочкой , false - выключен , с синей лампочкой на основной панели
    public Action slideAction;
    #endregion

    void Start()
    {
        useMouse = false;

        // Must be read before SetPosByState moves the knob, because both rest positions are
        // computed from it.
        startPosition = toggleKnob.transform.localPosition;

        this.SetPosByState();

       
        // Frame count for a full crossing of 2 * backWidth; with the defaults, 0.057 / 0.5
        // truncates to 0, so UpdateSpring settles the new state on the first frame with no
        // intermediate steps.
        animFrames = (int)(backWidth * 2 / xAnimStep);
    }

    private void SetPosByState()
    {
        if (!state)
        {
            this.toggleKnob.gameObject.transform.localPosition = GetLeftPos();
        }
        else
        {
            this.toggleKnob.gameObject.transform.localPosition = GetRightPos();
        }
    }

    Vector3 GetLeftPos()
    {
        return new Vector3(startPosition.x - backWidth, startPosition.y, startPosition.z);
    }

    Vector3 GetRightPos()
    {
        return new Vector3(startPosition.x + backWidth, startPosition.y, startPosition.z);
    }

    void Update()
    {
        // Input runs before the spring, so a swipe detected this frame starts stepping in the same
        // frame.
        UpdateTouches();

        UpdateSpring(Time.deltaTime);
    }

    void UpdateTouches()
    {
        // When a WorkPanel is assigned and reports it cannot be changed, input is ignored; a
        // running animation still finishes in UpdateSpring.
        if (workPanelAllow != null)
        {
            if (!workPanelAllow.CouldBeChanged())
            {
                return;
            }
        }

        // New swipes are accepted only while idle, so a crossing cannot be reversed midway.
        if (!isAnimating)
        {
            bool isHit = InputIsHitting();
            if (isHit)
            {
                if (!useMouse)
                {
                    bool touchesBool = Input.touches.Length > 0;
                    bool endTouchesBool = touchesBool && Input.touches[0].phase == TouchPhase.Moved;
                    // Only a drag toward the other side counts: rightward (positive x) while off,
                    // leftward while on.
                    bool additionalExc = touchesBool && ((Input.touches[0].deltaPosition.x > 0 && state == false) || (Input.touches[0].deltaPosition.x < 0 && state == true));
                    if (touchesBool && endTouchesBool && additionalExc)
                    {
                        SetAnimateDelta(Input.touches[0].deltaPosition.x);

                    }
                }
                else
                {
                    bool mouseButtonBool = Input.GetMouseButton(0);
                    float xMouse = Input.GetAxis("Mouse X");
                    bool nullMouseBool = xMouse != 0f;
                    if (nullMouseBool)
                    {
                        Debug.Log("xMouse" + xMouse);
                    }
                    bool additionalExc = (xMouse > 0 && state == false) || (xMouse < 0 && state == true);
                    if (mouseButtonBool && nullMouseBool && additionalExc)
                    {
                        SetAnimateDelta(xMouse);

                    }
                }
            }
        }
    }

    bool InputIsHitting()
    {
        // The mouse branch also runs when touch input is selected but no finger is down.
        if (!useMouse && Input.touchCount > 0)
        {
            var ray = guiCamera.ScreenPointToRay(Input.touches[0].position);
            var hit = Physics2D.Raycast(ray.origin, ray.direction);

            if (hit)
            {
                Debug.Log("hit " + hit.collider.gameObject.name);
                // Only the knob's own collider counts; a hit on anything in front of it returns
                // false.
                if (hit.collider.gameObject == this.toggleKnob.gameObject)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            var ray = guiCamera.ScreenPointToRay(Input.mousePosition);
            var hit = Physics2D.Raycast(ray.origin, ray.direction);

            if (hit)
            {
                Debug.Log("hit " + hit.collider.gameObject.name);
                if (hit.collider.gameObject == this.toggleKnob.gameObject)
                {
                    return true;
                }
            }
            return false;
        }
    }

    void SetAnimateDelta(float shiftValue)
    {
        isAnimating = true;

        // Callers pass only nonzero deltas, so right maps to on (1) and left to off (-1).
        if (shiftValue > 0)
        {
            this.animateDelta = 1;
        }
        else
        {
            this.animateDelta = -1;
        }
    }

    private void UpdateSpring(float deltaTime)
    {
        if (isAnimating)
        {
            if (animFrame < animFrames)
            {
                int sign = animateDelta < 0 ? -1 : 1;
                // Steps start from the side being left; with sourceX 0, a step of 0.5 and three
                // frames, the knob sits at 0, 0.5 and 1.0, then is snapped to its final edge.
                float sourceX = state ? GetRightPos().x : GetLeftPos().x;
                this.toggleKnob.transform.localPosition = new Vector3(sourceX + xAnimStep * animFrame * sign, startPosition.y, startPosition.z);
                animFrame++;

            }
            else
            {
                if (animateDelta > 0)// нужно активировать крайнее состояние true, без возможности вернутья обратно назад
                {
                    SetToggleState(true);
                    ActivateToggleLogic(true);
                }
                else
                {
                    SetToggleState(false);
                    ActivateToggleLogic(false);
                }
            }
        }
    }

    /// <summary>
    /// Вызывается при нажатии на кнопку и уже является булевым значением, слайдер принимает состояние
    /// </summary>
    /// <param name="active">Активен - включая лампочку слайдера в ActivateToggleLogic </param>
    public void SetToggleState(bool active)
    {
        // Clears the animation first, so an external call also cancels a crossing in progress;
        // unlike the swipe path, this raises no callbacks.
        ResetAnimating();

        state = active;


        SetPosByState();
    }

    /// <summary>
    /// Результирующая логика нажатия, когда флаг получен и обработан
    /// </summary>
    /// <param name="active">Активен, может быть нужно</param>
    public void ActivateToggleLogic(bool active)
    {
        // The swipe path calls this after SetToggleState, so listeners observe the knob already
        // settled; both delegates are optional and are raised in this order.
        if (this.slideActionState != null)
        {
            this.slideActionState(active);
        }

        if (this.slideAction != null)
        {
            this.slideAction();
        }

    }


    /// <summary>
    /// Возвращает прежний анимирующий режим приложения (анимация должна возвращаться к истокам)
    /// </summary>
    private void ResetAnimating()
    {
        this.isAnimating = false;
        this.animateDelta = 0;
        this.animFrame = 0;
    }
}
