/*
 * Configures a machine that starts from trigger enter, stay and exit events on its game object,
 * for both 3D Collider and 2D Collider2D arguments. Each Check method requires its event flag, the
 * root and collider-type filters, and then CanStart, which this class overrides to test the
 * starting object first. That test checks the layer against layerMask when limitLayers is set,
 * then either that the object is the player or, with startByOther, that the startObjectCheck
 * entries pass under needed. AddComponent attaches a TriggerMachineComponent holding this instance
 * as its start setting.
 */
using UnityEngine;

using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics
{
    [EditorSettingInfo("Trigger", "Starts based on the machine game object's trigger, e.g. when the player enters the trigger.")]
    public class TriggerMachineStartSetting : BaseMachineStartSetting
    {
        #region --- MEMBERS ---

        /// <summary>
        /// Evaluated through MachineStartObjectCheck.CheckObject only when startByOther is set;
        /// otherwise the player test decides.
        /// </summary>
        [EditorArray("Add Check", "Adds a check to determine if the object can start this machine.", "", "Remove", "Removes this check.", "",
        enbox = true)]
        [EditorEndFoldout]
        [EditorEndCondition]
        [EditorAutoInit]
        public MachineStartObjectCheck[] startObjectCheck;

        /// <summary>
        /// Shared by CheckTriggerEnter and CheckTriggerEnter2D, so one flag covers 3D and 2D
        /// events.
        /// </summary>
        [EditorHelp("Trigger Enter", "Starts when a game object enters the machine's trigger (OnTriggerEnter, OnTriggerEnter2D).")]
        [EditorTitleLabel("Start Types")]
        public bool isTriggerEnter = false;

        [EditorHelp("Trigger Stay", "Starts while a game object stays in the machine's trigger (OnTriggerStay, OnTriggerStay2D).")]
        public bool isTriggerStay = false;

        [EditorHelp("Trigger Exit", "Starts when an object leaves the machine's trigger (OnTriggerExit, OnTriggerExit2D).")]
        public bool isTriggerExit = false;

        /// <summary>
        /// Together with startByTrigger this picks which colliders count; with both false, every
        /// trigger check fails.
        /// </summary>
        [EditorHelp("Start By Collider", "This machine can be started by colliders (i.e. collider component with 'Is Trigger' disabled).")]
        [EditorFoldout("Starting Objects", "Optionally use conditions on the starting object, e.g. only start by root or start by other objects than the player.", initialState = false)]
        public bool startByCollider = true;

        [EditorHelp("Start By Trigger", "This machine can be started by triggers (i.e. collider component with 'Is Trigger' enabled).")]
        public bool startByTrigger = true;

        /// <summary>
        /// Requires the other collider's own transform to be its hierarchy root, so a collider on a
        /// child object never starts the machine.
        /// </summary>
        [EditorHelp("Start By Root", "This machine will only be started when the root object of the starting object causes the trigger event.")]
        public bool startByRoot = false;

        /// <summary>
        /// When set, an object is no longer accepted just for being the player; only the
        /// startObjectCheck entries decide.
        /// </summary>
        [EditorHelp("Start By Other", "This machine can be started by other objects than the player.")]
        public bool startByOther = false;
        /// <summary>
        /// Passed with startObjectCheck to MachineStartObjectCheck.CheckObject.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one check must be valid.")]
        [EditorCondition("startByOther", true)]
        public Needed needed = Needed.One;

        [EditorHelp("Limit Layers", "Limit the layers that can start this machine.")]
        [EditorFoldout("Layer Limitation", "Optionally limit the layers that can start the machine.", initialState = false)]
        public bool limitLayers = false;
        /// <summary>
        /// ~0 sets every bit, so the default mask admits all layers.
        /// </summary>
        [EditorHelp("Layer Mask", "Select the layers that can interact with this machine.")]
        [EditorEndFoldout]
        [EditorCondition("limitLayers", true)]
        [EditorEndCondition]
        public LayerMask layerMask = ~0;

        #endregion

        #region --- STANDARD FUNCTIONS ---

        /// <summary>
        /// Clears the three start-type flags only; the starting-object and layer options keep their
        /// values.
        /// </summary>
        public virtual void DisableAll()
        {
            isTriggerEnter = false;
            isTriggerStay = false;
            isTriggerExit = false;
        }

        /// <summary>
        /// Appends labels for the enabled trigger types in declaration order, keeping whatever the
        /// list already held.
        /// </summary>
        public virtual void GetUsedStartTypeNames(ref System.Collections.Generic.List<string> list)
        {
            if (isTriggerEnter)
            {
                list.Add("Trigger Enter");
            }
            if (isTriggerStay)
            {
                list.Add("Trigger Stay");
            }
            if (isTriggerExit)
            {
                list.Add("Trigger Exit");
            }
        }

        #endregion

        #region --- COMPONENT ---

        /// <summary>
        /// Adds a new TriggerMachineComponent to the game object and assigns this setting to it
        /// before returning it.
        /// </summary>
        public override BaseMachineComponent AddComponent(GameObject gameObject)
        {
            var component = gameObject.AddComponent<TriggerMachineComponent>();
            component.settings.startSetting = this;
            return component;
        }

        #endregion

        #region --- CHECKS ---

        /// <summary>
        /// Runs CheckStartObject before the base test, and &amp;&amp; short-circuits, so an object
        /// rejected here never reaches the base CanStart.
        /// </summary>
        public override bool CanStart(BaseConditionComponent machine, GameObject startingObject)
        {
            return CheckStartObject(startingObject) && base.CanStart(machine, startingObject);
        }

        /// <summary>
        /// The layer test ORs the object's layer bit into the mask and passes if the result equals
        /// the mask, meaning the bit was already set: layer 8 gives 1 &lt;&lt; 8 = 256, which
        /// leaves a mask containing 256 unchanged. &amp;&amp; binds tighter than ||, so the rest
        /// reads (not startByOther and the object is the player) or (startByOther and the checks
        /// pass). The layer is only read when limitLayers is set, and then startingObject must not
        /// be null.
        /// </summary>
        protected virtual bool CheckStartObject(GameObject startingObject)
        {
            return (!limitLayers || (layerMask == (layerMask | (1 << startingObject.layer))))
                 && (!startByOther && Maki.Game.Player.IsPlayer(startingObject) || (startByOther && MachineStartObjectCheck.CheckObject(startingObject, needed, startObjectCheck)));
        }

        #endregion

        #region --- CHECK TRIGGER ENTER ---

        /// <summary>
        /// Filters in a fixed order: flag, root, collider type, then CanStart. A non-trigger
        /// collider passes the type term only with startByCollider, a trigger collider only with
        /// startByTrigger.
        /// </summary>
        public virtual bool CheckTriggerEnter<T>(T component, Collider other) where T : BaseConditionComponent
        {
            return isTriggerEnter
                && (!startByRoot || (other.transform == other.transform.root))
                && ((startByCollider && !other.isTrigger) || (startByTrigger && other.isTrigger))
                && CanStart(component, other.gameObject);
        }

        #endregion

        #region --- CHECK TRIGGER STAY ---

        /// <summary>
        /// Same filter chain as CheckTriggerEnter, gated by isTriggerStay and run again on every
        /// call.
        /// </summary>
        public virtual bool CheckTriggerStay<T>(T component, Collider other) where T : BaseConditionComponent
        {
            return isTriggerStay
                && (!startByRoot || (other.transform == other.transform.root))
                && ((startByCollider && !other.isTrigger) || (startByTrigger && other.isTrigger))
                && CanStart(component, other.gameObject);
        }

        #endregion

        #region --- CHECK TRIGGER EXIT ---

        /// <summary>
        /// Same chain gated by isTriggerExit; CanStart tests the object that is leaving.
        /// </summary>
        public virtual bool CheckTriggerExit<T>(T component, Collider other) where T : BaseConditionComponent
        {
            return isTriggerExit
                && (!startByRoot || (other.transform == other.transform.root))
                && ((startByCollider && !other.isTrigger) || (startByTrigger && other.isTrigger))
                && CanStart(component, other.gameObject);
        }

        #endregion

        #region --- CHECK TRIGGER ENTER 2D ---

        /// <summary>
        /// 2D counterpart of CheckTriggerEnter; Collider2D offers the same transform, isTrigger and
        /// gameObject members, so the filters are identical.
        /// </summary>
        public virtual bool CheckTriggerEnter2D<T>(T component, Collider2D other) where T : BaseConditionComponent
        {
            return isTriggerEnter
                && (!startByRoot || (other.transform == other.transform.root))
                && ((startByCollider && !other.isTrigger) || (startByTrigger && other.isTrigger))
                && CanStart(component, other.gameObject);
        }

        #endregion

        #region --- CHECK TRIGGER STAY 2D ---

        /// <summary>
        /// 2D counterpart of CheckTriggerStay, using the shared isTriggerStay flag.
        /// </summary>
        public virtual bool CheckTriggerStay2D<T>(T component, Collider2D other) where T : BaseConditionComponent
        {
            return isTriggerStay
                && (!startByRoot || (other.transform == other.transform.root))
                && ((startByCollider && !other.isTrigger) || (startByTrigger && other.isTrigger))
                && CanStart(component, other.gameObject);
        }

        #endregion

        #region --- CHECK TRIGGER EXIT 2D ---

        /// <summary>
        /// 2D counterpart of CheckTriggerExit, using the shared isTriggerExit flag.
        /// </summary>
        public virtual bool CheckTriggerExit2D<T>(T component, Collider2D other) where T : BaseConditionComponent
        {
            return isTriggerExit
                && (!startByRoot || (other.transform == other.transform.root))
                && ((startByCollider && !other.isTrigger) || (startByTrigger && other.isTrigger))
                && CanStart(component, other.gameObject);
        }

        #endregion
    }
}
