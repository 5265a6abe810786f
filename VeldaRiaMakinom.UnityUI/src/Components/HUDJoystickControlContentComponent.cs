/*
 * Turns pointer presses and drags on a HUD element into axis values for a horizontal and a
 * vertical input key, and moves an input display to follow the drag. Start disables the component
 * unless a provider, a display and both keys are set. A press stores the start position, and drag
 * deltas add up in dragChange. SetInput scales that offset into a vector no longer than 1, which
 * Settings.Set writes for the provider's input ID. Release, auto-release or a key reset puts the
 * display back and zeroes both axes. While nothing is pressed, Update can mirror the keys' current
 * axes on the display.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace VeldaRia.Makinom.Components
{
    [AddComponentMenu("Makinom/UI/HUD/Control/HUD Joystick Control Content")]
    public class HUDJoystickControlContentComponent : HUDContentComponent<HUDJoystickControlContentComponent.Settings>, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IDragHandler
    {
        protected override void Reset()
        {
            base.Reset();

            // Editor default: the input display is searched among parents, the same way as the
            // provider.
            settings.inputDisplay = GetComponentInParent<HUDInputDisplay>();
        }

        protected override void Start()
        {
            // If these checks fail, base.Start never runs, so the component neither registers nor
            // hooks provider events, and with enabled false Update stops being called.
            if (contentProvider != null && settings.inputDisplay != null && settings.horizontalInputKey.StoredAsset != null && settings.verticalInputKey.StoredAsset != null)
            {
                base.Start();
            }
            else
            {
                this.enabled = false;
            }
        }

        protected virtual void OnDisable()
        {
            // Any press is ended first; both axes are then zeroed for the provider's input ID, or
            // for the Maki.Control input ID when there is no provider.
            ResetInput();

            settings.Release(this.contentProvider != null ? this.contentProvider.InputID : Maki.Control.InputID);
        }

        protected override void Update()
        {
            // Input from other sources is only mirrored while this control is not pressed and
            // showFromInput is on.
            if (!isPressed && settings.showFromInput && contentProvider != null && settings.inputDisplay != null)
            {
                // Axis values are scaled to display units, e.g. maxDistance 50 and fullInputFactor
                // 0.5 give 25; axes (1,1) give (25,25), which the clamp below cuts to length 25.
                float maxInput = settings.maxDistance * settings.fullInputFactor;

                var restPosition = new Vector2(InputKey.GetAxis(settings.horizontalInputKey.StoredAsset, contentProvider.InputID) * maxInput, InputKey.GetAxis(settings.verticalInputKey.StoredAsset, contentProvider.InputID) * maxInput);
                restPosition = Vector2.ClampMagnitude(restPosition, maxInput);

                if (restPosition.magnitude > 0f)
                {
                    // The rest position is stored only on the first frame of shown input, so each
                    // frame's offset is added to a fixed point instead of piling up.
                    if (!showingInput)
                    {
                        showingInput = true;
                        startPosition = settings.inputDisplay.transform.position;
                        settings.inputDisplay.State = HUDInputDisplay.InputState.Pressed;
                    }

                    settings.inputDisplay.transform.position = startPosition + restPosition;
                }
                else
                    StopShowingInput();
            }
        }

        /// <summary>
        /// Puts the display back at its stored rest position and into the hover or non-pressed
        /// state, but only if Update had moved it.
        /// </summary>
        protected virtual void StopShowingInput()
        {
            if (showingInput)
            {
                showingInput = false;
                settings.inputDisplay.State = isPointerOver ? HUDInputDisplay.InputState.CursorOver : HUDInputDisplay.InputState.NonPressed;
                settings.inputDisplay.transform.position = startPosition;
            }
        }

        /// <summary>
        /// E.g. maxDistance 50 and factor 1 give maxInput 50: dragChange (30,40) has length 50 and
        /// becomes (0.6,0.8), and (60,80) is clamped to (30,40), giving the same result; with
        /// factor 0.5, an offset of (15,20) already gives (0.6,0.8).
        /// </summary>
        public virtual void SetInput()
        {
            if (contentProvider != null)
            {
                if (isPressed)
                {
                    float maxInput = settings.maxDistance * settings.fullInputFactor;

                    // A factor of 0 would divide by zero, so the limit falls back to 0.1, making
                    // any drag of at least 0.1 units full input.
                    if (maxInput <= 0f)
                        maxInput = 0.1f;

                    Vector2 input = Vector2.ClampMagnitude(dragChange, maxInput) / maxInput;

                    // Keeps the sent vector at length 1 at most even if rounding after the
                    // division leaves it slightly longer.
                    if (input.sqrMagnitude > 1f)
                        input.Normalize();

                    settings.Set(contentProvider.InputID, input);
                }
                else
                    settings.Release(contentProvider.InputID);
            }
        }

        /// <summary>
        /// The setter only acts on a change: it stores the realtime press time or -1, updates the
        /// display state and calls SetInput, so a release zeroes both axes.
        /// </summary>
        public virtual bool IsPressed
        {
            get
            {
                return isPressed;
            }
            set
            {
                if (isPressed != value)
                {
                    isPressed = value;

                    if (isPressed)
                    {
                        clickTime = Time.realtimeSinceStartup;

                        if (settings.inputDisplay != null)
                            settings.inputDisplay.State = HUDInputDisplay.InputState.Pressed;
                    }
                    else
                    {
                        clickTime = -1f;

                        if (settings.inputDisplay != null)
                            settings.inputDisplay.State = isPointerOver ? HUDInputDisplay.InputState.CursorOver : HUDInputDisplay.InputState.NonPressed;
                    }

                    SetInput();
                }
            }
        }

        /// <summary>
        /// Runs on disable and from the input keys' reset event; setting IsPressed to false
        /// releases the axes, while the display position and drag offset are reset only if a
        /// pointer was still down.
        /// </summary>
        public virtual void ResetInput()
        {
            IsPressed = false;

            if (isPointerDown)
            {
                isPointerDown = false;

                if (settings.inputDisplay != null)
                    settings.inputDisplay.transform.position = startPosition;

                dragChange = Vector2.zero;
            }
        }

        public virtual void OnPointerDown(PointerEventData pointerEventData)
        {
            // A second pointer down while one is held is ignored, so a single press drives the
            // control at a time.
            if (!isPointerDown)
            {
                if (settings.CheckClick(pointerEventData))
                {
                    // Parents can react to the click through a CheckExternalClick method; having
                    // no receiver is allowed.
                    SendMessageUpwards("CheckExternalClick", pointerEventData, SendMessageOptions.DontRequireReceiver);

                    if (contentProvider != null)
                    {
                        settings.horizontalInputKey.StoredAsset.Settings.SetDownTime(contentProvider.InputID);
                        settings.verticalInputKey.StoredAsset.Settings.SetDownTime(contentProvider.InputID);
                    }

                    isPointerDown = true;

                    StopShowingInput();

                    // The offset starts as the distance from the display to the pointer, so input
                    // toward the touch point is sent at once, e.g. display at (100,100) and touch
                    // at (180,100) give dragChange (80,0), and with maxDistance 50 the display
                    // moves to (150,100).
                    if (settings.placeAtDown)
                    {
                        if (settings.inputDisplay != null)
                        {
                            startPosition = settings.inputDisplay.transform.position;
                            dragChange = pointerEventData.position - (Vector2)startPosition;

                            settings.inputDisplay.transform.position = startPosition + Vector2.ClampMagnitude(dragChange, settings.maxDistance);
                        }
                        else
                            dragChange = pointerEventData.position - (Vector2)startPosition;
                    }
                    else
                    {
                        if (settings.inputDisplay != null)
                            startPosition = settings.inputDisplay.transform.position;
                        dragChange = Vector2.zero;
                    }

                    // Set last, after dragChange is ready, so the SetInput call inside the setter
                    // sends the starting offset.
                    IsPressed = true;
                }
            }
        }

        public virtual void OnPointerUp(PointerEventData pointerEventData)
        {
            // Only a button that the settings accept ends the press; releasing a different button
            // leaves the control held.
            if (isPointerDown && settings.CheckClick(pointerEventData))
            {
                if (contentProvider != null)
                {
                    settings.horizontalInputKey.StoredAsset.Settings.ReleaseDownTime(contentProvider.InputID);
                    settings.verticalInputKey.StoredAsset.Settings.ReleaseDownTime(contentProvider.InputID);
                }

                isPointerDown = false;

                if (settings.inputDisplay != null)
                    settings.inputDisplay.transform.position = startPosition;

                dragChange = Vector2.zero;

                IsPressed = false;
            }
        }

        public virtual void OnPointerEnter(PointerEventData pointerEventData)
        {
            isPointerOver = true;

            if (!isPointerDown && settings.inputDisplay != null)
                settings.inputDisplay.State = HUDInputDisplay.InputState.CursorOver;
        }

        public virtual void OnPointerExit(PointerEventData pointerEventData)
        {
            // Exit events caused by the pointer moving onto one of this object's children are
            // ignored, so the hover state holds over the whole control.
            if (pointerEventData.pointerCurrentRaycast.gameObject == null || !pointerEventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(transform))
            {
                isPointerOver = false;

                if (!isPointerDown)
                {
                    if (settings.inputDisplay != null)
                        settings.inputDisplay.State = HUDInputDisplay.InputState.NonPressed;
                }
            }
        }

        public virtual void OnDrag(PointerEventData pointerEventData)
        {
            if (isPointerDown)
            {
                // Deltas are summed, so dragChange is the full offset since the press began, not
                // just this event's movement.
                dragChange += pointerEventData.delta;

                // E.g. with releaseDistance 100, once the summed offset reaches 100 units the
                // press ends as if the pointer were lifted, though it is still down.
                if (settings.autoRelease && settings.releaseDistance <= dragChange.magnitude)
                {
                    if (contentProvider != null)
                    {
                        settings.horizontalInputKey.StoredAsset.Settings.ReleaseDownTime(contentProvider.InputID);
                        settings.verticalInputKey.StoredAsset.Settings.ReleaseDownTime(contentProvider.InputID);
                    }

                    isPointerDown = false;

                    if (settings.inputDisplay != null)
                        settings.inputDisplay.transform.position = startPosition;

                    dragChange = Vector2.zero;

                    isPointerDown = false;

                    IsPressed = false;
                }
                else
                {
                    // The display follows the drag but stops at maxDistance, while SetInput sends
                    // the scaled value.
                    if (settings.inputDisplay != null)
                        settings.inputDisplay.transform.position = startPosition + Vector2.ClampMagnitude(dragChange, settings.maxDistance);

                    SetInput();
                }
            }
        }

        public override void Register()
        {
            if (!isRegistered)
            {
                // Subscribing to each key's reset event lets a reset of the keys end an ongoing
                // press; the isRegistered guard prevents double subscription.
                if (settings.horizontalInputKey.StoredAsset != null)
                    settings.horizontalInputKey.StoredAsset.Settings.OnReset += ResetInput;

                if (settings.verticalInputKey.StoredAsset != null)
                    settings.verticalInputKey.StoredAsset.Settings.OnReset += ResetInput;

                base.Register();
            }
        }

        public override void Unregister()
        {
            if (isRegistered)
            {
                if (settings.horizontalInputKey.StoredAsset != null)
                    settings.horizontalInputKey.StoredAsset.Settings.OnReset -= ResetInput;

                if (settings.verticalInputKey.StoredAsset != null)
                    settings.verticalInputKey.StoredAsset.Settings.OnReset -= ResetInput;

                base.Unregister();
            }
        }

        /// <summary>
        /// The display's rest point, used both as the origin for drag offsets and as the position
        /// it returns to on release.
        /// </summary>
        protected Vector2 startPosition = Vector2.zero;
        protected Vector2 dragChange = Vector2.zero;
        protected bool isPressed = false;
        protected bool isPointerOver = false;
        protected bool isPointerDown = false;
        protected float clickTime = 0f;

        /// <summary>
        /// True while Update is moving the display to show input from other sources;
        /// StopShowingInput clears it.
        /// </summary>
        protected bool showingInput = false;

        /// <summary>
        /// Editor-configured options, serialized through the generic base class's data file.
        /// </summary>
        public class Settings : BaseData
        {
            [EditorHelp("Input Display", "Select the 'HUD Input Display' component that handles displaying the input's state.")]
            [EditorInfo(allowSceneObjects = true)]
            public HUDInputDisplay inputDisplay;

            [EditorHelp("Horizontal Input Key", "Select the input key that will receive the horizontal input from this HUD control.")]
            [EditorSeparator]
            public AssetSelection<InputKeyAsset> horizontalInputKey = new AssetSelection<InputKeyAsset>();

            [EditorHelp("Invert Axis", "Invert the axis values of the input key, -1 and 1 will be transposed.")]
            [EditorIndent]
            public bool invertAxisHorizontal = false;

            [EditorHelp("Vertical Input Key", "Select the input key that will receive the vertical input from this HUD control.")]
            [EditorSeparator]
            public AssetSelection<InputKeyAsset> verticalInputKey = new AssetSelection<InputKeyAsset>();

            [EditorHelp("Invert Axis", "Invert the axis values of the input key, -1 and 1 will be transposed.")]
            [EditorIndent]
            public bool invertAxisVertical = false;

            [EditorHelp("Maximum Distance", "The maximum distance the control can be moved.\nThe maximum distance will be axis -1 or 1.")]
            public float maxDistance = 50f;

            [EditorHelp("Full Input Factor (0-1)", "Define at which distance the full input (-1/1) will be reached.\nE.g. 1 is at maximum distance, 0.5 is at half of the maximum distance.")]
            [EditorLimit(0f, 1f, isSlider = true)]
            public float fullInputFactor = 1f;

            [EditorHelp("Place At Down", "Place the control at the position that was clicked/touched.")]
            public bool placeAtDown = true;

            [EditorHelp("Show From Input", "Show pressed state and position from the used input key when not getting input from the HUD control.\nUse this option to highlight input coming from other sources.", "")]
            public bool showFromInput = false;

            [EditorHelp("Auto Release", "Automatically release the control if the cursor/touch is a defined distance away from the center (original position).")]
            [EditorSeparator]
            public bool autoRelease = false;

            [EditorHelp("Release Distance", "The maximum distance to the center (original position) that will release the control.")]
            [EditorCondition("autoRelease", true)]
            [EditorEndCondition]
            public float releaseDistance = 100f;

            [EditorHelp("Left Click", "Clicking with the left mouse button will use this control.", "")]
            [EditorSeparator]
            public bool leftClick = true;

            [EditorHelp("Middle Click", "Clicking with the middle mouse button will use this control.", "")]
            public bool middleClick = false;

            [EditorHelp("Right Click", "Clicking with the right mouse button will use this control.", "")]
            public bool rightClick = false;

            public Settings()
            {
            }

            /// <summary>
            /// The invert flags flip the sign per axis, e.g. (0.6,0.8) with the vertical axis
            /// inverted writes -0.8 to the vertical key; a key with no asset is skipped.
            /// </summary>
            public void Set(int inputID, Vector2 value)
            {
                if (horizontalInputKey.StoredAsset != null)
                    horizontalInputKey.StoredAsset.Settings.SetAxisHUD(inputID, invertAxisHorizontal ? -value.x : value.x);

                if (verticalInputKey.StoredAsset != null)
                    verticalInputKey.StoredAsset.Settings.SetAxisHUD(inputID, invertAxisVertical ? -value.y : value.y);
            }

            /// <summary>
            /// Zeroes both axes for the given input ID, skipping keys without an asset.
            /// </summary>
            public void Release(int inputID)
            {
                if (horizontalInputKey.StoredAsset != null)
                    horizontalInputKey.StoredAsset.Settings.SetAxisHUD(inputID, 0f);

                if (verticalInputKey.StoredAsset != null)
                    verticalInputKey.StoredAsset.Settings.SetAxisHUD(inputID, 0f);
            }

            /// <summary>
            /// Returns true when the pressed button is one that is enabled; since &amp;&amp; binds
            /// tighter than ||, each button is paired with its own flag, and the defaults accept
            /// only the left button.
            /// </summary>
            public bool CheckClick(PointerEventData pointerEventData)
            {
                if (pointerEventData.button == PointerEventData.InputButton.Left && leftClick || PointerEventData.InputButton.Middle == pointerEventData.button && middleClick || PointerEventData.InputButton.Right == pointerEventData.button && rightClick)
                    return true;
                else return false;
            }
        }
    }
}
