/*
 * Configures how a game object is moved and which world axes stay locked. CreateInstance binds
 * these settings to one game object, and the Instance constructor asks the selected move type to
 * cache the components it needs. After that, every ChangePosition, SetPosition and ZeroMove call
 * on the instance is forwarded to the move type together with the instance. EditorAutoSetup keeps
 * the type string and settings object in step, with Auto as the default and the fallback.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace VeldaRia.Makinom
{
    [Serializable]
    public class MoveComponentSettings : BaseData
    {
        [EditorHelp("Move Component", "Select how the object will be moved:", "")]
        [EditorInfo(settingBaseType = typeof(BaseMoveComponentType), settingAutoSetup = "settings")]
        public string type = typeof(AutoMoveComponentType).ToString();
        public BaseMoveComponentType settings = new AutoMoveComponentType();

        [EditorHelp("Lock Movement", "Enable the axes the game object should not move on.", "")]
        public AxisBool lockAxis = new AxisBool();

        public MoveComponentSettings()
        {
        }

        public override void EditorAutoSetup(string fieldName)
        {
            if ("settings" == fieldName)
            {
                if (!settings.IsType(type))
                {
                    DataObject backup = settings.GetData();
                    object item = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseMoveComponentType));
                    if (item is BaseMoveComponentType)
                    {
                        settings = item as BaseMoveComponentType;
                        settings.SetData(backup);
                    }
                    else
                    {
                        // Fallback for when reflection cannot create the named class; the type
                        // string is reset to Auto.
                        settings = new AutoMoveComponentType();
                        settings.SetData(backup);
                        type = settings.GetType().ToString();
                    }
                }
            }
        }

        public override string ToString()
        {
            return settings.ToString();
        }

        public virtual Instance CreateInstance(GameObject gameObject)
        {
            return new Instance(this, gameObject);
        }

        /// <summary>
        /// Replaces each locked axis of the target with the user's current coordinate. E.g. with y
        /// locked, target (3,5,1) and the user at (0,2,0) give (3,2,1).
        /// </summary>
        public virtual Vector3 GetLocked(Vector3 targetPosition, Transform user)
        {
            if (lockAxis.x)
                targetPosition.x = user.position.x;
            if (lockAxis.y)
                targetPosition.y = user.position.y;
            if (lockAxis.z)
                targetPosition.z = user.position.z;
            return targetPosition;
        }

        /// <summary>
        /// Works on a delta rather than a target, so locked axes are zeroed instead of copied.
        /// </summary>
        public virtual void DoLock(ref Vector3 positionChange, Transform user)
        {
            if (lockAxis.x)
                positionChange.x = 0;
            if (lockAxis.y)
                positionChange.y = 0;
            if (lockAxis.z)
                positionChange.z = 0;
        }

        [Serializable]
        public class Instance
        {
            /// <summary>
            /// Held by reference. Changing the move type later redirects calls to the new type,
            /// while the components cached by the old InitMover stay as they were.
            /// </summary>
            public MoveComponentSettings settings;

            public GameObject gameObject;

            public CharacterController characterController;
            public Rigidbody rigidbody;
            public Rigidbody2D rigidbody2D;
            public NavMeshAgent navMeshAgent;

            public object custom;

            public Instance(MoveComponentSettings settings, GameObject gameObject)
            {
                this.settings = settings;
                this.gameObject = gameObject;
                // Components are looked up only here, so components added to the game object later
                // are not seen by this instance.
                this.settings.settings.InitMover(this);
            }

            public bool IsRigidbody()
            {
                // Needs both the move type to allow rigidbody movement and a cached 3D or 2D
                // rigidbody.
                return settings.settings.IsRigidbody && (rigidbody != null || rigidbody2D != null);
            }

            public void ChangePosition(Vector3 positionChange)
            {
                settings.settings.ChangePosition(this, positionChange);
            }

            public void SetPosition(Vector3 position)
            {
                settings.settings.SetPosition(this, position);
            }

            public void ZeroMove()
            {
                settings.settings.ZeroMove(this);
            }
        }
    }
}
