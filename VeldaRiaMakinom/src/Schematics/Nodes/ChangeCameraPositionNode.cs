/*
 * Moves the schematic's camera to one or more target objects, either instantly or faded over time.
 * It can copy each target's position, rotation, field of view and orthographic size, or apply a
 * camera position asset relative to each target. Execute checks that camera work is allowed and
 * that a camera and at least one target exist, then hands the pooled target list to a Runtime that
 * steps through it with Continue. Runtime moves an index forward per call and reschedules itself
 * through the schematic when a fade or a gap between targets needs time. Execute finishes the node
 * at once when waitBetween is off; otherwise the final Continue does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>Changes the camera position and rotation.</summary>
    [NodeInfo("Game Object/Camera")]
    [EditorHelp("Change Camera Position", "Sets or fades the camera position, rotation and field of view.\n" +
        "If all spawned instances of a prefab are used, the first prefab will be used to change the camera.", "")]
    public class ChangeCameraPositionNode : BaseSchematicNode
    {
        /// <summary>
        /// When true, the targets' own transforms and the values below drive the camera; when
        /// false, the cameraPosition asset is applied relative to each target instead.
        /// </summary>
        [EditorHelp("Use Target Position", "Use the target game object's position instead of a camera position.", "")]
        public bool useObject = false;
        /// <summary>
        /// Without it, the fade path uses the camera's current position as the target, and the
        /// instant path leaves the position untouched.
        /// </summary>
        [EditorHelp("Set Position", "The position of the camera is set to the position of the target object.", "")]
        [EditorCondition("useObject", true)]
        public bool setPosition = false;
        /// <summary>
        /// Converts pOffset through GetOffsetPosition using the current target's transform.
        /// </summary>
        [EditorCondition("setPosition", true)]
        public LocalSpace localSpace = new LocalSpace(true);
        [EditorHelp("Position Offset", "The offset added to the position of the target object.", "")]
        [EditorEndCondition]
        public Vector3 pOffset = Vector3.zero;
        /// <summary>
        /// The fade path multiplies the target rotation by Euler(rOffset); the instant path adds
        /// rOffset to the target's Euler angles instead.
        /// </summary>
        [EditorHelp("Set Rotation", "The rotation of the camera is set to the rotation of the target object.", "")]
        public bool setRotation = false;
        [EditorHelp("Rotation Offset", "Offset added to the target's rotation.", "")]
        [EditorCondition("setRotation", true)]
        [EditorEndCondition]
        public Vector3 rOffset = Vector3.zero;
                
        /// <summary>
        /// The instant path applies this only to non-orthographic cameras; the fade path passes the
        /// value whatever the projection.
        /// </summary>
        [EditorHelp("Set Field of View", "The field of view of the camera is changed.\n" +
            "Only used by cameras with 'Perspective' projection.", "")]
        public bool setFoV = false;
        [EditorHelp("Field of View", "The field of view of the camera will be set to this value.", "")]
        [EditorCondition("setFoV", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> fieldOfView;
        /// <summary>
        /// The instant path applies this only when the camera is orthographic.
        /// </summary>
        [EditorHelp("Set Orthographic Size", "Sets the size of an orthographic camera.\n" +
            "Only used by cameras with 'Orthographic' projection.", "")]
        public bool setOrthographicSize = false;
        [EditorHelp("Orthographic Size", "The size of an orthographic camera.", "")]
        [EditorCondition("setOrthographicSize", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> orthographicSize;

        /// <summary>
        /// Used only when useObject is false; a null selection or one without a stored asset makes
        /// Execute skip the camera change entirely.
        /// </summary>
        [EditorHelp("Camera Position", "Select the camera position that will be used.", "")]
        [EditorElseCondition]
        [EditorEndCondition]
        [EditorAutoInit]
        public AssetSelection<CameraPositionAsset> cameraPosition;

        /// <summary>
        /// Read only when fade is on; Execute clamps a negative result to 0.
        /// </summary>
        [EditorHelp("Time (s)", "The time in seconds used to fade the camera.", "")]
        [EditorCondition("fade", true)]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> timeValue;
        /// <summary>
        /// Passed to the camera mover only in the fade path.
        /// </summary>
        [EditorEndCondition]
        [EditorAutoInit]
        public Interpolation interpolation;

        [EditorSeparator]
        [EditorTitleLabel("Target Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// With two or more targets, a temporary center object replaces the whole list, so the
        /// camera is applied once.
        /// </summary>
        [EditorHelp("Use Center", "The center of all target objects will be used.\nIf disabled, either the first target object " +
            "or all target objects will be used.", "")]
        public bool useCenter = false;
        [EditorHelp("Use All", "The camera will be placed at all target objects in sequence.\n" +
            "If disabled, the camera will be placed at the first target object.", "")]
        [EditorCondition("useCenter", false)]
        public bool useAll = false;
        /// <summary>
        /// Read once when the Runtime is created, not per target.
        /// </summary>
        [EditorHelp("Time Between (s)", "The time in seconds between placing the camera on two objects.\n" +
            "Only used if greater than 0 and more than one object will be used.", "")]
        [EditorCondition("useAll", true)]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        /// <summary>
        /// When false, Execute finishes the node right after the first target is applied, while the
        /// Runtime keeps stepping through the rest.
        /// </summary>
        [EditorHelp("Wait Between", "Wait for the camera to be placed using all objects before executing the next node.\n" +
            "If disabled, the next node will execute immediately while this node continues.", "")]
        [EditorEndCondition(2)]
        [EditorDefaultValue(true)]
        public bool waitBetween = true;

        [EditorHelp("Fade Position", "The camera position is changed over time to the new position.\n" +
            "If disabled, the camera is set to the new position immediately.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Fade Settings")]
        public bool fade = false;
        /// <summary>
        /// Checked at the end of the Runtime only when waitBetween is on; Execute also checks it
        /// when no camera change is possible.
        /// </summary>
        [EditorHelp("Wait", "Wait until the fading is done before the next node is executed.", "")]
        [EditorCondition("waitBetween", true)]
        [EditorEndCondition]
        public bool wait = false;

        /// <summary>Should return the background color for this node e.g. used in editor to color the node.</summary>
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
                
        public override void Execute(Schematic schematic)
        {
            // A negative configured time is clamped to 0; when fade is off the time is 0 whatever
            // timeValue holds.
            float time = fade ? Mathf.Max(0.0f, timeValue.GetValue(schematic)) : 0.0f;

            // Camera work needs the schematic's permission and something to apply: either target
            // transforms (useObject) or a stored camera position asset.
            if (schematic.PerformCamera && (useObject || (cameraPosition != null && cameraPosition.StoredAsset != null)))
            {
                var cam = schematic.GetCamera();
                // This list comes from a pool; whichever branch below ends up holding it must give
                // it back.
                var list = usedObject.GetObjects(schematic);

                if (cam != null && list.Count > 0)
                {
                    // Continue applies the first target immediately; later targets, delays and
                    // finishing the node under waitBetween are handled inside the Runtime.
                    new Runtime(this, schematic, cam, list, time).Continue();

                    // Without waitBetween the next node runs right away, independent of how long
                    // the Runtime keeps going.
                    if (!waitBetween)
                    { schematic.NodeFinished(next); }
                }
                else
                {
                    // No camera or no targets: the list is returned here because no Runtime will
                    // own it.
                    Maki.Pooling.GameObjectLists.Add(list);

                    schematic.NodeFinished(next);
                }
            }
            else if (fade && wait)
            {
                // Nothing was changed, but a fade with wait still delays the next node by the fade
                // time.
                schematic.StartTime(time, next);
            }
            else
            { schematic.NodeFinished(next); }
        }

        /// <summary>Returns a string representing details of this node. Used in editor.</summary>
        public override string GetNodeDetails()
        {
            // Produces '<objects>: Fade <time>s (wait) to target' or '<objects>: Set <camera
            // position>'; the last part is empty when useObject is off and there is no selection.
            return usedObject.ToString() + ": " + (fade ? "Fade " + timeValue.ToString() + (wait ? "s (wait)" : "s") : "Set") + 
                " " + (useObject ? "to target" : cameraPosition != null ? cameraPosition.ToString() : "");
        }

        /// <summary>
        /// Per-execution state for one run of the node: the pooled targets, the camera, the current
        /// index, the fade time and the gap between targets.
        /// </summary>
        public class Runtime : SchematicRuntimeNode<ChangeCameraPositionNode>
        {
            /// <summary>
            /// Owned by this Runtime until the last target is handled, then returned to the pool
            /// and set to null.
            /// </summary>
            List<GameObject> list;
            Camera camera;
            /// <summary>
            /// Index of the next target to apply; Execute guarantees the list has at least one
            /// entry.
            /// </summary>
            int index = 0;
            float time = 0.0f;
            float timeBetween = 0.0f;
            /// <summary>
            /// Created only when useCenter is on and there are two or more targets.
            /// </summary>
            GameObject centerObject;

            public Runtime(ChangeCameraPositionNode settings, Schematic schematic, Camera camera, List<GameObject> list, float time)
                : base(settings, schematic)
            {
                this.camera = camera;
                this.list = list;
                this.time = time;
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);

                // With a single target the center is that target itself, so no center object is
                // created.
                if (this.settings.useCenter)
                {
                    if (this.list.Count > 1)
                    {
                        this.centerObject = new GameObject("_CenterObj");
                        var centerMover = this.centerObject.AddComponent<CenterMoverComponent>();
                        // The center mover gets the same fade time plus the schematic's delta time
                        // and pause state.
                        centerMover.SetCenter(this.list, false, Vector3.zero, this.time, schematic.GetDeltaTime, schematic.InPause);
                        // The targets are replaced by the single center object, so useAll has
                        // nothing further to step through.
                        this.list.Clear();
                        this.list.Add(this.centerObject);
                    }
                }
            }

            public override void Continue()
            {
                // Null entries are skipped, but the index still advances and any delay before the
                // next target still applies.
                if (this.list[this.index] != null)
                {
                    // set position, rotation and field of view
                    if (this.settings.fade)
                    {
                        // The camera mover component does the interpolation; properties not being
                        // changed are passed as the camera's current values so they stay where
                        // they are.
                        var camParent = this.camera.gameObject.Get<CameraMoverComponent>();
                        if (this.settings.useObject)
                        {
                            // Starting from the current position means a fade without setPosition
                            // keeps the camera in place.
                            Vector3 targetPos = this.camera.transform.position;
                            if (this.settings.setPosition)
                            { targetPos = this.settings.localSpace.GetOffsetPosition(this.list[this.index].transform, this.settings.pOffset); }

                            // The rotation offset is applied after the target rotation; both field
                            // of view and orthographic size are passed regardless of projection.
                            camParent.SetTargetData(targetPos,
                                this.settings.setRotation ? this.list[this.index].transform.rotation * Quaternion.Euler(this.settings.rOffset) : this.camera.transform.rotation,
                                this.settings.setFoV ? this.settings.fieldOfView.GetValue(this.schematic) : this.camera.fieldOfView,
                                this.settings.setOrthographicSize ? this.settings.orthographicSize.GetValue(this.schematic) : this.camera.orthographicSize,
                                this.camera, this.settings.interpolation, this.time, this.schematic.GetDeltaTime, this.schematic.InPause);
                        }
                        else if (this.settings.cameraPosition != null && this.settings.cameraPosition.StoredAsset != null)
                        {
                            // The asset and the target transform are handed to the mover, which
                            // fades toward the asset's placement relative to that target.
                            camParent.SetTargetData(this.settings.cameraPosition.StoredAsset, this.camera, this.list[this.index].transform,
                                this.settings.interpolation, this.time, this.schematic.GetDeltaTime, this.schematic.InPause);
                        }
                    }
                    else
                    {
                        // Any running fade is stopped before the values are set directly.
                        var mover = this.camera.GetComponent<CameraMoverComponent>();
                        if (mover != null)
                        { mover.Stop(); }

                        if (this.settings.useObject)
                        {
                            // Example: a target at Euler (0, 90, 0) plus rOffset (10, 0, 0) gives
                            // a camera rotation of (10, 90, 0).
                            if (this.settings.setPosition && this.settings.setRotation)
                            {
                                this.camera.transform.SetPositionAndRotation(this.settings.localSpace.GetOffsetPosition(this.list[this.index].transform, this.settings.pOffset),
                                    Quaternion.Euler(this.list[this.index].transform.eulerAngles + this.settings.rOffset));
                           }
                            else if (this.settings.setPosition)
                            {
                                this.camera.transform.position = this.settings.localSpace.GetOffsetPosition(this.list[this.index].transform, this.settings.pOffset);
                            }
                            else if (this.settings.setRotation)
                            {
                                this.camera.transform.eulerAngles = this.list[this.index].transform.eulerAngles + this.settings.rOffset;
                            }

                            // Only the property matching the camera's projection is changed:
                            // orthographic size for orthographic cameras, field of view otherwise.
                            if (this.camera.orthographic)
                            {
                                if (this.settings.setOrthographicSize)
                                { this.camera.orthographicSize = this.settings.orthographicSize.GetValue(this.schematic); }
                            }
                            else if (this.settings.setFoV)
                            { this.camera.fieldOfView = this.settings.fieldOfView.GetValue(this.schematic); }
                        }
                        else if (this.settings.cameraPosition != null && this.settings.cameraPosition.StoredAsset != null)
                        {
                            // The asset's own settings place the camera relative to the current
                            // target.
                            this.settings.cameraPosition.StoredAsset.Settings.Use(this.camera.transform, this.list[this.index].transform);
                        }
                    }
                }

                // Incremented for null targets too, so the loop cannot stall on them.
                ++this.index;

                if (this.settings.useAll && this.index < this.list.Count)
                {
                    // The delay is the gap plus the fade time when fading. Example: time 2 and
                    // timeBetween 0.5 schedule the next Continue after 2.5 seconds. With no delay
                    // at all, the next target is applied at once through recursion, so only the
                    // last one remains visible.
                    if (this.timeBetween > 0.0f || (this.settings.fade && this.time > 0.0f))
                    { this.schematic.StartContinue(this.timeBetween + (this.settings.fade ? this.time : 0.0f), this); }
                    else
                    { Continue(); }
                }
                else
                {
                    // Reached after the last target or when useAll is off; the pooled list is
                    // given back and dropped from this Runtime.
                    Maki.Pooling.GameObjectLists.Add(this.list);
                    this.list = null;

                    // When waitBetween is false, Execute has already finished the node, so nothing
                    // is signalled here.
                    if (this.settings.waitBetween)
                    {
                        if (this.settings.fade && this.settings.wait)
                        {
                            // The center object is destroyed only after the fade time, so its
                            // movement lasts as long as the fade.
                            if (this.centerObject != null)
                            { UnityWrapper.Destroy(this.centerObject, this.time); }

                            // With fade and wait, the next node starts only after the fade time of
                            // the last target.
                            this.schematic.StartTime(this.time, this.settings.next);
                        }
                        else
                        {
                            // Same delayed cleanup, but the next node runs immediately.
                            if (this.centerObject != null)
                            { UnityWrapper.Destroy(this.centerObject, this.time); }

                            this.schematic.NodeFinished(this.settings.next);
                        }
                    }
                }
            }
        }
    }
}
