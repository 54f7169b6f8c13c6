/*
 * Each frame reads the first touch and turns it into mode-specific static events or direct
 * PinchZoom calls. A touch that begins over UI sets clickedUI, which keeps canvas handling off
 * until that touch ends, so dragging off a button never paints. In fill mode, a drag past the
 * deadzone switches into a temporary zoom for panning, and lifting the finger returns to fill. A
 * tap without such a drag fires the fill on release. A double tap resets the camera.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// responsible for Mouse input and mediating between GameController and Painter.
/// On Touch current functionality includes:
/// 0: Action modes
/// 1: zooming
/// 2: scrolling
/// </summary>
public class ColoringBookInputManager : MonoBehaviour
{
    public delegate void ClickAction();
    
    public static event ClickAction OnClickedFill;
    public static event ClickAction OnPressedBrush;
    public static event ClickAction OnClickUpBrush;
    public static event ClickAction OnZooming;
    public static event ClickAction OnPanning;
    public static event ClickAction OnEyedropper;
    /// <summary>
    /// Scaled by Screen.height and compared with a squared pixel distance. A value of 0.5 on a
    /// 1200-pixel-high screen gives 600, so a move of more than about 24.5 pixels counts as a drag.
    /// </summary>
    public float panDeadzone;


    private ColoringBookGameController gameController;
    /// <summary>
    /// Set when a touch begins over UI or through SetClickedUI, and cleared when the first touch
    /// ends or is cancelled.
    /// </summary>
    private bool clickedUI = false;
    /// <summary>
    /// True only when Zoom was entered from Fill by dragging, so only then does lifting the finger
    /// switch back to Fill. Zoom chosen through ChangeMode stays as it is.
    /// </summary>
    private bool tempZooming = false;
    private Vector2 currentTouchPos;
    /// <summary>
    /// Vector2.zero means that no touch start has been recorded.
    /// </summary>
    private Vector2 lastTouchPos = Vector2.zero;
    private PinchZoom pinchZoom;



    void OnEnable()
    {
        ColoringBookGameController.FillEnter += OnFillEnter;
    }

    void OnDisable()
    {
        ColoringBookGameController.FillEnter -= OnFillEnter;
    }

	// Use this for initialization
	void Start () 
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<ColoringBookGameController>();
        pinchZoom = Camera.main.gameObject.GetComponent<PinchZoom>();
	}
	
	// Update is called once per frame
    void Update () 
    {
        // Inputs if is on UI
        if (Input.touchCount > 0 && IsPointerOverUIObject())
        {
            // Track if was on UI
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                clickedUI = true;
            }
            // Check for brush release
            if (gameController.currentMode == ColoringBookGameController.Mode.Brush)
            {
                // Ends a brush stroke even when the finger lifts over UI.
                if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
                {
                    OnClickUpBrush();
                }
            }

            if (gameController.currentMode == ColoringBookGameController.Mode.Zoom)
            {
                // Returns to Fill when a temporary zoom ends over UI; without this, Zoom would
                // stay in place of Fill.
                if (tempZooming && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled))
                {
                    tempZooming = false;
                    gameController.currentMode = ColoringBookGameController.Mode.Fill;

                    // Reset temp values
                    lastTouchPos = Vector2.zero;
                }
            }

        }

        // Input when not on UI
        else if (!clickedUI && Input.touchCount > 0 && !IsPointerOverUIObject())
        {
            currentTouchPos = Input.GetTouch(0).position;

            // Fill Mode input
            if (gameController.currentMode == ColoringBookGameController.Mode.Fill)
            {
                // Check for movement
                if (lastTouchPos != Vector2.zero)
                {
                    // Go to temp zoom mode (did a soft drag without cancelling fill bucket)
                    if ((currentTouchPos - lastTouchPos).sqrMagnitude > panDeadzone * Screen.height)
                    {
                        tempZooming = true;
                        gameController.currentMode = ColoringBookGameController.Mode.Zoom;

                        pinchZoom.PanStart();
                    }
                }

                // Normal mechanics; nothing important happened
                if (Input.GetMouseButtonUp(0))
                {
                    OnClickedFill();

                    // Reset temp values
                    lastTouchPos = Vector2.zero;
                }

                // Temp storage to check distance to see if they moved
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        lastTouchPos = Input.GetTouch(0).position;
                    }
                }
            }


            // Brush Input
            if (gameController.currentMode == ColoringBookGameController.Mode.Brush)
            {
                // Mouse methods
                if (Input.GetMouseButton(0))
                {
                    OnPressedBrush();
                }

                // Touch Methods
                if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
                {
                    OnClickUpBrush();
                }
            }

            // Zoom case
            if (gameController.currentMode == ColoringBookGameController.Mode.Zoom)
            {
                // case: pinch zoom
                if (Input.touchCount == 2)
                {
                    OnZooming();
                    return;
                }

                // case: distance moved to pan
                else if (Input.touchCount == 1)
                {
                    OnPanning();
                }

                // case: back to fill mode
                if (tempZooming && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled))
                {
                    tempZooming = false;
                    gameController.currentMode = ColoringBookGameController.Mode.Fill;

                    // Reset temp values
                    lastTouchPos = Vector2.zero;
                }
            }

            // Eyedropper case
            if (gameController.currentMode == ColoringBookGameController.Mode.Eyedropper)
            {
                if (Input.GetMouseButton(0))
                {
                    OnEyedropper();
                }
            }

            // Double click reset code
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (Input.GetTouch(0).tapCount == 2)
                    {
                        pinchZoom.ResetCamera();
                    }
                }
            }

        }


        // Generic input cleanups
        if (clickedUI && Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                clickedUI = false;
            }
        }
	}

    /// <summary>
    /// Drops a stale touch start so that re-entering Fill does not read an old position as a drag.
    /// </summary>
    private void OnFillEnter()
    {
        lastTouchPos = Vector2.zero;
    }

    /// <summary>
    /// Lets UI code set or clear the block directly.
    /// </summary>
    public void SetClickedUI(bool clicked)
    {
        clickedUI = clicked;
    }

    private bool IsPointerOverUIObject() 
    {
        if (IsPointerOverUIObjectIOS() || IsPointerOverUIObjectAndroid())
        {
            return true;
        }
        return false;
    } 

    /// <summary>
    /// Raycasts through every event-system raycaster at the mouse position; any hit counts as being
    /// over UI.
    /// </summary>
    private bool IsPointerOverUIObjectIOS()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    /// <summary>
    /// Needs at least one touch, which every caller in Update checks first.
    /// </summary>
    private bool IsPointerOverUIObjectAndroid()
    {
        return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
    }

}
