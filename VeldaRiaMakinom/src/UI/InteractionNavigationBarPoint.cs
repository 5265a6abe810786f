using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Displays interactions.
    /// </summary>
    [EditorSettingInfo("Interaction", "Displays interactions.")]
    public class InteractionNavigationBarPoint : BaseNavigationBarPoint
    {
        /// <summary>
        /// Callback called when interactions are added.
        /// </summary>
        protected NotifyInteraction addedCallback;
        /// <summary>
        /// Callback called when interactions are removed.
        /// </summary>
        protected NotifyInteraction removedCallback;

        /// <summary>
        /// True if this point should stay at the edge of the navigation bar when the display range is exceeded.
        /// </summary>
        [EditorHelp("Keep At Edge", "Keep the point at the edge of the navigation bar when it's outside the display range.")]
        public bool keepAtEdge = false;
        /// <summary>
        /// If true, the content attached to the interaction's game object is used instead (if available).
        /// </summary>
        [EditorHelp("Use Object Content", "Use the content attached to the game object (e.g. from a 'Scene Object Component').", "")]
        public bool useObjectContent = false;
        /// <summary>
        /// The display range, any point behind this range is not displayed.
        /// </summary>
        [EditorLimit(0.0f, false),
         EditorSeparator,
         EditorTitleLabel("Display Range"),
         EditorLabel("Only interactions within this range (to the player's game object) will be displayed.")]
        public RangeValue range = new RangeValue(30);
        /// <summary>
        /// The interaction check checks for all matching interactions.
        /// </summary>
        [EditorSeparator]
        public InteractionCheck check = new InteractionCheck();

        /// <summary>
        /// False since this is not a fixed point.
        /// </summary>
        public override bool IsFixed
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// True if this point should keep it's display position but its position in degrees can't be kept.
        /// </summary>
        public override bool KeepAtEdge
        {
            get
            {
                return this.keepAtEdge;
            }
        }

        /// <summary>
        /// Gets all points based on objects, not fixed.
        /// </summary>
        /// <typeparam name="T">The type of points created (must have a parameterless constructor).</typeparam>
        /// <param name="points">List to store the points in.</param>
        public override void GetObjectPoints<T>(List<T> points)
        {
            // Collects every interaction matching the check; visibility and range are decided
            // later in CheckObjectPoint.
            List<IInteractionBehaviour> interactions = check.GetAll();
            for (int i = 0; i < interactions.Count; i++)
            {
                //create content override if avaiable
                IContent objectContent = null;
                if(useObjectContent == true)
                {
                    objectContent = ComponentHelper.GetContent(interactions[i].gameObject, ComponentScopeSingle.InChildren);
                }
                T point = new T();
                point.PointObject = interactions[i]; 
                // Object content replaces the point's own content only when it was found;
                // otherwise this.content is used.
                point.Content = objectContent != null ? objectContent : this.content;
                points.Add(point);
            }
        }

        /// <summary>
        /// Creates a point object for an existing game object.
        /// </summary>
        /// <typeparam name="T">The type of points created (must have a parameterless constructor).</typeparam>
        /// <param name="pointObject">The point object to create the point for.</param>
        /// <returns>The created point.</returns>
        public override T CreateObjectPoint<T>(object pointObject)
        {
            IInteractionBehaviour interaction = pointObject as IInteractionBehaviour;
            // Objects of other types, or interactions failing the type check, give null, which the
            // caller has to handle.
            if(interaction != null && this.check.IsType(interaction) == true)
            {
                //create content override if avaiable
                IContent objectContent = null;
                if (useObjectContent == true)
                {
                    objectContent = ComponentHelper.GetContent(interaction.gameObject, ComponentScopeSingle.InChildren);
                }
                T point = new T();
                point.PointObject = interaction;
                point.Content = objectContent != null ? objectContent : this.content;
                return point;
            }
            return null;
        }

        /// <summary>
        /// Checks and updates the point (position, visibility).
        /// </summary>
        /// <param name="point">The point to check.</param>
        /// <param name="forward">The offset a point might have (e.g. a forward direction for the bar).</param>
        /// <param name="horizontalPlane">The horizontal plane used for angle calculations.</param>
        public override void CheckObjectPoint(NavigationBarPoint point, float forward, HorizontalPlaneType horizontalPlane)
        {
            IInteractionBehaviour interaction = point.PointObject as IInteractionBehaviour;
            // Hidden unless the interaction's conditions pass for the player and it lies within
            // range of the player's game object.
            if (interaction != null && interaction.CheckConditions(Maki.Game.Player.GameObject, false) == true && this.range.InRange(Maki.Game.Player.GameObject, interaction.gameObject) == true)
            {
                // Angle of the interaction around the player on the given plane, shifted by the
                // bar's forward offset and this point's offset.
                point.PositionDegree = offset + forward + VectorHelper.HorizontalAngle(
                    Maki.Game.Player.GameObject.transform,
                    interaction.transform.position, horizontalPlane);
                point.IsVisible = true;
            }
            else
            {
                point.IsVisible = false;
            }
        }

        /// <summary>
        /// Registers point changed notifys to be called when points changed.
        /// </summary>
        /// <param name="index">The index of this point setting.</param>
        /// <param name="added">Call when a point was added.</param>
        /// <param name="removed">Call when a point was removed.</param>
        /// <param name="reset">Call when point might have to be reset.</param>
        public override void Register(int index, NavigationBarPointChanged added, NavigationBarPointChanged removed, NotifyInt reset)
        {
            if(added != null)
            {
                // Wraps the callback to attach this setting's index; the wrapper is stored because
                // it's needed to remove the handler later.
                this.addedCallback = delegate (IInteractionBehaviour interaction)
                {
                    added(index, interaction);
                };
                Maki.Game.Interactions.InteractionAdded += this.addedCallback;
            }
            if (removed != null)
            {
                this.removedCallback = delegate (IInteractionBehaviour interaction)
                {
                    removed(index, interaction);
                };
                Maki.Game.Interactions.InteractionRemoved += this.removedCallback;
            }
        }

        /// <summary>
        /// Unregisters point changed notifys.
        /// </summary>
        /// <param name="index">The index of this point setting.</param>
        /// <param name="added">Call when a point was added.</param>
        /// <param name="removed">Call when a point was removed.</param>
        /// <param name="reset">Call when point might have to be reset.</param>
        public override void Unregister(int index, NavigationBarPointChanged added, NavigationBarPointChanged removed, NotifyInt reset)
        {
            // Only the stored wrappers are removed; the given delegates are ignored because a
            // different instance was subscribed.
            if(this.addedCallback != null)
            {
                Maki.Game.Interactions.InteractionAdded -= this.addedCallback;
                // Cleared so a second Unregister call does nothing.
                this.addedCallback = null;
            }
            if (this.removedCallback != null)
            {
                Maki.Game.Interactions.InteractionRemoved -= this.removedCallback;
                this.removedCallback = null;
            }
        }
    }
}
