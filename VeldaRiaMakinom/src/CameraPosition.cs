/*
 * Describes one camera placement and applies it through Use, which moves, zooms and turns a camera
 * relative to a target transform (or a child of it picked by childObject). The editor attributes
 * only shape how the fields appear in the editor; at runtime Use reads the public fields directly.
 * Use sets the position before the rotation, so the look-at step aims from the new spot, and any
 * setting whose flag is off leaves that part of the camera unchanged.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    public class CameraPosition : BaseIndexData
    {
        [EditorHelp("Name", "The name of the camera position.", "")]
        [EditorFoldout("Camera Settings", "Set the name and base settings of the camera position.", "")]
        [EditorWidth(true)]
        public string name = "";
        /// <summary>
        /// Resolved first in Use, so every later position and rotation step works against the child
        /// when one is found.
        /// </summary>
        [EditorHelp("Target Child", "Use a child object of the targeted game object to position the camera.\nIf the child can't be found, the game object itself will be used.", "")]
        [EditorSeparator, EditorEndFoldout]
        public ChildObjectSettings childObject = new ChildObjectSettings();
        [EditorHelp("Set Position", "Change the position of the camera.", "")]
        [EditorFoldout("Position", "Optionally change the position of the camera.", "")]
        public bool setPosition = true;
        /// <summary>
        /// Only read when setPosition is on; it decides whether position is an offset in the
        /// target's own axes or a plain world offset.
        /// </summary>
        [EditorHelp("Local Space", "The position settings will be used in the local space of the target game object, otherwise world space is used.\nWhen using local space, the game object will always be viewed from the same direction (e.g. front), regardless of its position and rotation in the game world.", "")]
        [EditorCondition("setPosition", true)]
        public bool localSpace = false;
        [EditorHelp("Ignore Scale", "Ignore the target's scale when using local space.", "")]
        [EditorIndent, EditorCondition("localSpace", true), EditorEndCondition]
        public bool ignoreScale = false;
        [EditorHelp("Position Offset", "The offset added to the target game object position.\nThe camera will be placed at the position of the target plus the offset.", "")]
        [EditorEndFoldout, EditorEndCondition]
        public Vector3 position = Vector3.zero;
        [EditorHelp("Set Rotation", "Change the rotation of the camera.", "")]
        [EditorFoldout("Rotation", "Optionally change the rotation of the camera.", "")]
        public bool setRotation = true;
        [EditorHelp("Rotation", "The rotation of the camera.", "")]
        [EditorCondition("setRotation", true)]
        public Vector3 rotation = Vector3.zero;
        /// <summary>
        /// Adds the target's Euler angles axis by axis to rotation, rather than combining
        /// quaternions.
        /// </summary>
        [EditorHelp("Rotation Is Offset", "The rotation is used as offset to the target game object rotation.\nThe camera will be rotated with the target's rotation plus the defined rotation.", "")]
        public bool rotationIsOffset = false;
        [EditorHelp("Look At", "The camera will look at the target game object.\nUse the 'Ignore Rotation' settings to ignore an angle of the 'Look At' angle changes and use the angle used in 'Rotation'.\nIf disabled, the 'Ignore Rotation' settings work the other way - enabled 'Ignore Rotation' settings will ignore the angle defined in 'Rotation'.", "")]
        [EditorSeparator]
        public bool lookAt = false;
        /// <summary>
        /// Has opposite meanings in the two branches of Use: with lookAt an enabled axis gets the
        /// defined rotation added on top of the look-at result, without lookAt an enabled axis
        /// keeps the camera's current angle.
        /// </summary>
        [EditorHelp("Ignore Rotation", "The camera will ignore the rotation of the enabled axes.\nWhen using 'Look At' this defines which axes will use the defined rotation instead of the 'Look At' rotation.", "")]
        [EditorEndFoldout, EditorEndCondition]
        public AxisBool ignoreRotation = new AxisBool();
        [EditorHelp("Set Field of View", "Sets the field of view of the camera.\nOnly used by cameras with 'Perspective' projection.", "")]
        [EditorFoldout("Field of View", "Optionally change the field of view of the camera.\nOnly used by cameras with 'Perspective' projection.", "")]
        public bool setFoV = false;
        [EditorHelp("Field of View", "The field of view value that will be set.", "")]
        [EditorEndFoldout, EditorCondition("setFoV", true), EditorEndCondition]
        public float fieldOfView = 40;
        [EditorHelp("Set Orthographic Size", "Sets the size of an orthographic camera.\nOnly used by cameras with 'Orthographic' projection.", "")]
        [EditorFoldout("Orthographic Size", "Optionally change the size of an orthographic camera.\nOnly used by cameras with 'Orthographic' projection.", "")]
        public bool setOrthographicSize = false;
        [EditorHelp("Orthographic Size", "The size of an orthographic camera.", "")]
        [EditorEndFoldout, EditorCondition("setOrthographicSize", true), EditorEndCondition]
        public float orthographicSize = 5;

        public CameraPosition() { }
        /// <summary>
        /// Writes the name to this class's own field as well, since EditorName reads and writes
        /// that field.
        /// </summary>
        public CameraPosition(string name) : base(name)
        {
            this.name = name;
        }
        /// <summary>
        /// After the base load, childObject gets the same data together with the "childName" key
        /// through its Upgrade call.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            childObject.Upgrade(data, "childName");
        }

        public override string EditorName { get => name; set => name = value; }

        /// <summary>
        /// Applies the enabled parts in a fixed order: target lookup, position, projection size,
        /// rotation. For example, with world space, target at (0,0,10) and position (0,2,-5), the
        /// camera lands at (0,2,5).
        /// </summary>
        public void Use(Transform camera, Transform target)
        {
            target = childObject.GetChild(target);
            if (setPosition)
            {
                // Local space runs the offset through the target's rotation; target.TransformPoint
                // also applies its scale, while with ignoreScale set
                // TransformHelper.TransformPointUnscaled is called instead.
                if (localSpace) camera.position = ignoreScale ? TransformHelper.TransformPointUnscaled(target, position) : target.TransformPoint(position);
                else camera.position = target.position + position;
            }
            // Nothing changes when the camera object has no Camera component.
            if (setFoV || setOrthographicSize)
            {
                Camera cam = camera.GetComponent<Camera>();
                if (cam != null)
                {
                    // Only the setting that fits the projection is used: an orthographic camera
                    // never gets fieldOfView and a perspective one never gets orthographicSize.
                    if (cam.orthographic)
                    {
                        if (setOrthographicSize) cam.orthographicSize = orthographicSize;
                    }
                    else
                    {
                        if (setFoV) cam.fieldOfView = fieldOfView;
                    }
                }
            }
            if (setRotation)
            {
                if (lookAt)
                {
                    // Depends on the position having been set above; the extra angles are then
                    // applied with Rotate, in the camera's local axes.
                    camera.LookAt(target);
                    Vector3 rot = Vector3.zero;
                    if (ignoreRotation.x) rot.x = (rotationIsOffset ? target.eulerAngles.x : 0) + rotation.x;
                    if (ignoreRotation.y) rot.y = (rotationIsOffset ? target.eulerAngles.y : 0) + rotation.y;
                    if (ignoreRotation.z) rot.z = (rotationIsOffset ? target.eulerAngles.z : 0) + rotation.z;
                    camera.Rotate(rot);
                }
                else
                    camera.rotation = Quaternion.Euler(
                        ignoreRotation.x ? camera.eulerAngles.x : (rotationIsOffset ? target.eulerAngles.x : 0) + rotation.x,
                        ignoreRotation.y ? camera.eulerAngles.y : (rotationIsOffset ? target.eulerAngles.y : 0) + rotation.y,
                        ignoreRotation.z ? camera.eulerAngles.z : (rotationIsOffset ? target.eulerAngles.z : 0) + rotation.z
                        );
            }
        }
    }
}
