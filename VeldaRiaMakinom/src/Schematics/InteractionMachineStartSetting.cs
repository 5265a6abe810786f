/*
 * Configures how a machine starts from player input on its game object: interaction, a key press,
 * a drop from the UI, or one of seven mouse events, each switched on by its own flag. AddComponent
 * attaches an InteractionMachineComponent with this instance assigned as its start setting. Each
 * Check method combines its flag with the inherited CanStart test on the player object and, where
 * it applies, a distance, input or drop test. The distance tests use either the local override or
 * the value in Maki.GameControls.interaction, chosen on every call.
 */
using UnityEngine;

using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Schematics
{
    [EditorSettingInfo("Interaction", "Starts when the player interacts with the object, e.g. pressing a key or mouse.")]
    public class InteractionMachineStartSetting : BaseMachineStartSetting
    {
        #region --- MEMBERS ---

        /// <summary>
        /// Reported as "Interact" by GetUsedStartTypeNames and cleared by DisableAll; it is also
        /// one of the two flags that show the interaction distance override in the editor.
        /// </summary>
        [EditorHelp("Interact", "Starts on player interaction.")]
        [EditorTitleLabel("Start Types")]
        public bool isInteract = false;

        /// <summary>
        /// Gates CheckKeyPress; when set, the input key, trigger and collision options below take
        /// effect.
        /// </summary>
        [EditorHelp("Key Press", "Starts when the player presses a key.")]
        public bool isKeyPress = false;

        [EditorHelp("Drop", "Starts when the player drops something (from UI) on the machine's game object.\nRequires a collider and the game object being on a layer that can be hit by the raycast set up in 'UI Settings > Drag/Drop Settings'.")]
        public bool isDrop = false;

        [EditorHelp("Mouse Down", "Starts when a mouse button is pressed down on the machine's game object (OnMouseDown).")]
        public bool isMouseDown = false;

        [EditorHelp("Mouse Drag", "Starts when a mouse drag is performed on the machine's game object (OnMouseDrag).")]
        public bool isMouseDrag = false;

        [EditorHelp("Mouse Up", "Starts when a mouse button has been released after being pressed down on the machine's game object (OnMouseUp).")]
        public bool isMouseUp = false;

        [EditorHelp("Mouse Up As Button", "Starts when a mouse button has been released over the machine's game object it has been pressed down (OnMouseUpAsButton).")]
        public bool isMouseUpAsButton = false;

        [EditorHelp("Mouse Enter", "Starts when the mouse cursor enters the machine's game object (OnMouseEnter).")]
        public bool isMouseEnter = false;

        [EditorHelp("Mouse Over", "Starts while the mouse cursor is over the machine's game object (OnMouseOver).")]
        public bool isMouseOver = false;

        [EditorHelp("Mouse Exit", "Starts when the mouse cursor leaves the machine's game object (OnMouseExit).")]
        public bool isMouseExit = false;

        /// <summary>
        /// When false, CheckInteractionDistance reads
        /// Maki.GameControls.interaction.maxInteractionDistance instead of maxInteractionDistance.
        /// </summary>
        [EditorHelp("Set Interaction Distance", "Override the default interaction distance setting defined in the 'Game Controls'.")]
        [EditorSeparator]
        [EditorCondition("isInteract", true)]
        [EditorCondition("isKeyPress", true)]
        public bool setInteractionDistance = false;

        /// <summary>
        /// A negative value means no limit, 0 makes CheckInteractionDistance fail every time, and a
        /// positive value is a strict upper bound on the distance between the player and the
        /// machine object.
        /// </summary>
        [EditorHelp("Max Interaction Distance", "The maximum distance in world units to allow starting an interaction by pressing the 'Interact Key'.\nSet to -1 to allow interaction without checking the distance.\nThis setting can be overridden by the individual interactions.")]
        [EditorLabel("-1 = No distance limit")]
        [EditorLimit(-1f)]
        [EditorCondition("setInteractionDistance", true)]
        [EditorEndCondition(2)]
        public float maxInteractionDistance = 3f;

        /// <summary>
        /// Shown in the editor when any of the seven mouse flags is set; when false,
        /// CheckMouseDistance uses the Game Controls value instead of maxMouseDistance.
        /// </summary>
        [EditorHelp("Set Mouse Distance", "Override the default mouse distance setting defined in the 'Game Controls'.")]
        [EditorSeparator]
        [EditorCondition("isMouseDown", true)]
        [EditorCondition("isMouseDrag", true)]
        [EditorCondition("isMouseUp", true)]
        [EditorCondition("isMouseUpAsButton", true)]
        [EditorCondition("isMouseEnter", true)]
        [EditorCondition("isMouseOver", true)]
        [EditorCondition("isMouseExit", true)]
        public bool setMouseDistance = false;

        /// <summary>
        /// Same scale as maxInteractionDistance: -1 skips the distance test, 0 blocks every mouse
        /// start, and 3 admits a player less than 3 units away.
        /// </summary>
        [EditorHelp("Max Mouse Distance", "The maximum distance in world units to allow starting an interaction by mouse/touch (used by 'Interaction' and all 'Mouse' start types).\nSet to 0 to not allow clicking.\nSet to -1 to allow clicking without checking the distance.")]
        [EditorLabel("0 = No click interaction\n-1 = No distance limit")]
        [EditorLimit(-1f)]
        [EditorCondition("setMouseDistance", true)]
        [EditorEndCondition(2)]
        public float maxMouseDistance = 3f;

        /// <summary>
        /// Its StoredAsset is passed to InputKey.GetButton together with the input ID that
        /// CheckKeyPress receives.
        /// </summary>
        [EditorHelp("Input Key", "Select the input key that will start this machine.")]
        [EditorSeparator]
        [EditorTitleLabel("Input Key Settings")]
        [EditorCondition("isKeyPress", true)]
        public AssetSelection<InputKeyAsset> inputKey = new AssetSelection<InputKeyAsset>();

        /// <summary>
        /// Compared against the isInTrigger value the caller passes to CheckKeyPress; this class
        /// does not track triggers itself.
        /// </summary>
        [EditorHelp("In Trigger", "The player has to be inside a trigger of the machine's game object when pressing the key.")]
        public bool keyPressInTrigger = false;

        /// <summary>
        /// Uses the caller's isColliding the same way; with both options set, the player must be in
        /// the trigger and colliding at once.
        /// </summary>
        [EditorHelp("While Colliding", "The player has to be colliding with the machine's game object when pressing the key.")]
        public bool keyPressWhileColliding = false;

        [EditorHelp("Start By Root", "This machine will only be started when the root object of the starting object is in the trigger/colliding.")]
        [EditorCondition("keyPressInTrigger", true)]
        [EditorCondition("keyPressWhileColliding", true)]
        [EditorEndCondition(2)]
        public bool startByRoot = false;

        /// <summary>
        /// With All every drop condition must pass, with One a single passing condition is enough.
        /// </summary>
        [EditorHelp("Needed", "Either all or just one of the drop conditions needs to be valid.")]
        [EditorFoldout("Drop Condition", "Check the dropped content to determine if the interaction should start.\nNot adding conditions will start on any drop.")]
        [EditorCondition("isDrop", true)]
        public Needed needed = Needed.All;

        /// <summary>
        /// An empty array lets every drop through.
        /// </summary>
        [EditorEndFoldout]
        [EditorArray("Add Drop Condition", "Add a condition the dropped content must meet.", "", "Remove", "Remove this drop condition.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new[] { "Drop Condition", "Define the condition the drop has to meet.", "" })]
        [EditorEndCondition]
        public DropCondition[] dropCondition = new DropCondition[0];

        #endregion

        #region --- STANDARD FUNCTIONS ---

        /// <summary>
        /// Clears only the ten start-type flags; distance overrides, input key settings and drop
        /// conditions keep their values.
        /// </summary>
        public virtual void DisableAll()
        {
            isInteract = false;
            isKeyPress = false;
            isDrop = false;
            isMouseDown = false;
            isMouseDrag = false;
            isMouseUp = false;
            isMouseUpAsButton = false;
            isMouseEnter = false;
            isMouseOver = false;
            isMouseExit = false;
        }

        /// <summary>
        /// Appends the label of each enabled start type in declaration order without clearing the
        /// list, so earlier entries stay; the list must not be null. With isKeyPress and isMouseUp
        /// set it adds "Key Press" then "Mouse Up".
        /// </summary>
        public virtual void GetUsedStartTypeNames(ref System.Collections.Generic.List<string> list)
        {
            if (isInteract)
            {
                list.Add("Interact");
            }
            if (isKeyPress)
            {
                list.Add("Key Press");
            }
            if (isDrop)
            {
                list.Add("Drop");
            }
            if (isMouseDown)
            {
                list.Add("Mouse Down");
            }
            if (isMouseDrag)
            {
                list.Add("Mouse Drag");
            }
            if (isMouseUp)
            {
                list.Add("Mouse Up");
            }
            if (isMouseUpAsButton)
            {
                list.Add("Mouse Up As Button");
            }
            if (isMouseEnter)
            {
                list.Add("Mouse Enter");
            }
            if (isMouseOver)
            {
                list.Add("Mouse Over");
            }
            if (isMouseExit)
            {
                list.Add("Mouse Exit");
            }
        }

        #endregion

        #region --- COMPONENT ---

        /// <summary>
        /// Adds a new InteractionMachineComponent to the given game object and assigns this setting
        /// to it before returning the component.
        /// </summary>
        public override BaseMachineComponent AddComponent(GameObject gameObject)
        {
            var component = gameObject.AddComponent<InteractionMachineComponent>();
            component.settings.startSetting = this;
            return component;
        }

        #endregion

        #region --- INTERACTION DISTANCE ---

        /// <summary>
        /// A negative limit passes even when an object is null; otherwise both objects must exist,
        /// the limit must be above 0 and the distance strictly below it. With a limit of 3, a
        /// distance of 2.5 passes and exactly 3 fails.
        /// </summary>
        public bool CheckInteractionDistance(GameObject machineObject, GameObject startingObject)
        {
            float value = (setInteractionDistance) ? maxInteractionDistance : Maki.GameControls.interaction.maxInteractionDistance;
            return value < 0f
                || startingObject != null && machineObject != null && value > 0f && Vector3.Distance(startingObject.transform.position, machineObject.transform.position) < value;
        }

        #endregion

        #region --- MOUSE DISTANCE ---

        /// <summary>
        /// Same rules as CheckInteractionDistance, but with the mouse override or
        /// Maki.GameControls.interaction.maxMouseDistance; a limit of 0 rejects every start.
        /// </summary>
        public bool CheckMouseDistance(GameObject machineObject, GameObject startingObject)
        {
            float value = (setMouseDistance) ? maxMouseDistance : Maki.GameControls.interaction.maxMouseDistance;
            return value < 0f
                || startingObject != null && machineObject != null && value > 0f && Vector3.Distance(startingObject.transform.position, machineObject.transform.position) < value;
        }

        #endregion

        #region --- KEY PRESS ---

        /// <summary>
        /// The &amp;&amp; chain short-circuits left to right, so the input key is only polled after
        /// isKeyPress and CanStart pass, and the distance is measured between the given game object
        /// and the player. The trigger and collision terms only matter when their options are set.
        /// </summary>
        public virtual bool CheckKeyPress<T>(T component, GameObject gameObject, int inputID, bool isInTrigger, bool isColliding) where T : BaseConditionComponent
        {
            return isKeyPress 
                && CanStart(component, Maki.Game.Player.GameObject) 
                && InputKey.GetButton(inputKey.StoredAsset, inputID) 
                && CheckInteractionDistance(gameObject, Maki.Game.Player.GameObject) 
                && (!keyPressInTrigger || isInTrigger) 
                && (!keyPressWhileColliding || isColliding);
        }

        #endregion

        #region --- DROP ---

        /// <summary>
        /// Requires isDrop and CanStart on the player object, then tests the drag against the drop
        /// conditions with a new DataCall on each call.
        /// </summary>
        public virtual bool CheckDrop<T>(T component, GameObject gameObject, DragInfo drag) where T : BaseConditionComponent
        {
            return isDrop
                && CanStart(component, Maki.Game.Player.GameObject)
                && CheckDrop(new DataCall(), drag);
        }

        /// <summary>
        /// An empty dropCondition returns true. With All the first failing condition returns false
        /// and finishing the loop returns true; with One the first passing condition returns true
        /// and finishing the loop returns false. For conditions [fail, pass], All stops at index 0
        /// with false and One returns true at index 1.
        /// </summary>
        protected virtual bool CheckDrop(IDataCall call, DragInfo drag)
        {
            if (dropCondition.Length > 0)
            {
                for (var i = 0; i < dropCondition.Length; i++)
                {
                    if (dropCondition[i].Check(call, drag))
                    {
                        if (Needed.One == needed)
                        {
                            return true;
                        }
                    }
                    else if (needed == Needed.All)
                    {
                        return false;
                    }
                }
                if (needed == Needed.All)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        #endregion

        #region --- MOUSE DOWN ---

        /// <summary>
        /// Each mouse check runs in the same order: its own flag, then no UI under the cursor
        /// according to Maki.UI.IsCursorOver, then CanStart and CheckMouseDistance, both against
        /// the player object.
        /// </summary>
        public virtual bool CheckMouseDown<T>(T component, GameObject gameObject) where T : BaseConditionComponent
        {
            return isMouseDown
                && !Maki.UI.IsCursorOver
                && CanStart(component, Maki.Game.Player.GameObject)
                && CheckMouseDistance(gameObject, Maki.Game.Player.GameObject);
        }

        #endregion

        #region --- MOUSE DRAG ---

        /// <summary>
        /// Gated by isMouseDrag; all terms, including the distance, are evaluated again on each
        /// call.
        /// </summary>
        public virtual bool CheckMouseDrag<T>(T component, GameObject gameObject) where T : BaseConditionComponent
        {
            return isMouseDrag
                && !Maki.UI.IsCursorOver
                && CanStart(component, Maki.Game.Player.GameObject)
                && CheckMouseDistance(gameObject, Maki.Game.Player.GameObject);
        }

        #endregion

        #region --- MOUSE UP ---

        public virtual bool CheckMouseUp<T>(T component, GameObject gameObject) where T : BaseConditionComponent
        {
            return isMouseUp 
                && !Maki.UI.IsCursorOver 
                && CanStart(component, Maki.Game.Player.GameObject) 
                && CheckMouseDistance(gameObject, Maki.Game.Player.GameObject);
        }

        #endregion

        #region --- MOUSE UP AS BUTTON ---

        /// <summary>
        /// Gated by isMouseUpAsButton, separately from isMouseUp, so either or both can start the
        /// machine.
        /// </summary>
        public virtual bool CheckMouseUpAsButton<T>(T component, GameObject gameObject) where T : BaseConditionComponent
        {
            return isMouseUpAsButton 
                && !Maki.UI.IsCursorOver 
                && CanStart(component, Maki.Game.Player.GameObject) 
                && CheckMouseDistance(gameObject, Maki.Game.Player.GameObject);
        }

        #endregion

        #region --- MOUSE ENTER ---

        public virtual bool CheckMouseEnter<T>(T component, GameObject gameObject) where T : BaseConditionComponent
        {
            return isMouseEnter 
                && !Maki.UI.IsCursorOver 
                && CanStart(component, Maki.Game.Player.GameObject) 
                && CheckMouseDistance(gameObject, Maki.Game.Player.GameObject);
        }

        #endregion

        #region --- MOUSE OVER ---

        /// <summary>
        /// Gated by isMouseOver; like the others it fails while Maki.UI.IsCursorOver is true.
        /// </summary>
        public virtual bool CheckMouseOver<T>(T component, GameObject gameObject) where T : BaseConditionComponent
        {
            return isMouseOver 
                && !Maki.UI.IsCursorOver 
                && CanStart(component, Maki.Game.Player.GameObject) 
                && CheckMouseDistance(gameObject, Maki.Game.Player.GameObject);
        }

        #endregion

        #region --- MOUSE EXIT ---

        /// <summary>
        /// Gated by isMouseExit; the distance is still measured to the player, as for the other
        /// mouse events.
        /// </summary>
        public virtual bool CheckMouseExit<T>(T component, GameObject gameObject) where T : BaseConditionComponent
        {
            return isMouseExit 
                && !Maki.UI.IsCursorOver 
                && CanStart(component, Maki.Game.Player.GameObject) 
                && CheckMouseDistance(gameObject, Maki.Game.Player.GameObject);
        }

        #endregion
    }
}
