using System;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// <para>Defines a generic (MainContent, Description) input with optional portrait and custom input.</para>
    /// </summary>
    public abstract class UIInputContent : UIContent
    {
        #region Fields

        /// <summary>
        /// <para>A input's state (active or not in use).</para>
        /// </summary>
        protected bool isActive = true;

        /// <summary>
        /// <para>A input's visibility state (is completely hidden).</para>
        /// </summary>
        protected bool isHidden = false;

        /// <summary>
        /// <para>A input's cursor over state ( cursor is hovering the input).</para>
        /// </summary>
        protected bool isCursorOver = false;

        /// <summary>
        /// <para>The input's highlight color.</para>
        /// </summary>
        protected Color highlightColor = Color.white;

        /// <summary>
        /// <para>Override to use hold to accept dialog cancel inputs.</para>
        /// </summary>
        protected ToggleSettingOverride useHoldAccept = ToggleSettingOverride.Default;

        /// <summary>
        /// <para>Allows dragging the input also if it is inactive.</para>
        /// </summary>
        protected bool dragInactive = false;

        /// <summary>
        /// <para>Sets the input as dragable.</para>
        /// </summary>
        protected bool isDragable = false;

        /// <summary>
        /// <para>Accepts dragging only if the inputt was hold that many frames.</para>
        /// </summary>
        protected int clickDragCount = -1;

        /// <summary>
        /// <para>Blocks dragging an element over other elements, so the dragged element keeps it's position.</para>
        /// </summary>
        protected bool blockDragSort = false;

        /// <summary>
        /// <para>Reference an optional description for the input.</para>
        /// </summary>
        protected UIText description;

        /// <summary>
        /// <para>Reference an optional portrait for the input.</para>
        /// </summary>
        protected UIPortrait portrait;

        /// <summary>
        /// <para>Reference an optional tooltip content for the input.</para>
        /// </summary>
        protected IContent tooltip;

        /// <summary>
        /// <para>Reference to the input's context.</para>
        /// </summary>
        protected object schematicContext = null;

        /// <summary>
        /// <para>Reference to the input's object.</para>
        /// </summary>
        protected object inputObject = null;

        /// <summary>
        /// <para>Custom input settings.</para>
        /// </summary>
        protected BaseUICustomInputSettings customInput;

        /// <summary>
        /// <para>State change callback.</para>
        /// <para>Called when IsActive or IsHidden changes.</para>
        /// </summary>
        protected Notify activeStateCallback;

        /// <summary>
        /// <para>A drag content to use instead of the main content, e.g. an icon icon of the module.</para>
        /// </summary>
        protected IContent dragContent;

        /// <summary>
        /// Backing field of Changed. It stays null until a UI element assigns a handler.
        /// </summary>
        protected Notify changedHandler;

        #endregion Fields

        #region Properties

        /// <summary>
        /// <para>Called by UI elements on change.</para>
        /// </summary>
        public virtual Notify Changed
        {
            get
            {
                return changedHandler;
            }
            set
            {
                changedHandler = value;
            }
        }

        /// <summary>
        /// <para>Trigger the changed notify callback.</para>
        /// </summary>
        public virtual void FireChanged()
        {
            // Does nothing when no handler is set, so value inputs can change without a listener.
            if (changedHandler != null)
            {
                changedHandler();
            }
        }

        /// <summary>
        /// <para>Resets the input value to it's initial value.</para>
        /// <para>Only needed for inputs with values like bool, int, float and string, but not for buttons.</para>
        /// </summary>
        public virtual void ResetValue()
        {
        }

        /// <summary>
        /// <para>The input's description.</para>
        /// </summary>
        public virtual UIText Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// <para>Reference to an optional potrait for the input.</para>
        /// </summary>
        public virtual UIPortrait Portrait
        {
            get
            {
                return portrait;
            }
            set
            {
                portrait = value;
            }
        }

        /// <summary>
        /// <para>Reference to an optional tooltip content for the input.</para>
        /// </summary>
        public virtual IContent Tooltip
        {
            get
            {
                return tooltip;
            }
            set
            {
                tooltip = value;
            }
        }

        /// <summary>
        /// <para>Reference to the input's context.</para>
        /// </summary>
        public virtual object SchematicContext
        {
            get
            {
                return schematicContext;
            }
            set
            {
                schematicContext = value;
            }
        }

        /// <summary>
        /// <para>Reference to the input's object.</para>
        /// </summary>
        public virtual object InputObject
        {
            get
            {
                return inputObject;
            }
            set
            {
                inputObject = value;
            }
        }

        /// <summary>
        /// <para>Checks if custom input settings are available.</para>
        /// </summary>
        public virtual bool HasCustomInput
        {
            get
            {
                return customInput != null && customInput.Has;
            }
        }

        /// <summary>
        /// <para>Custom input settings.</para>
        /// </summary>
        public virtual BaseUICustomInputSettings CustomInput
        {
            get
            {
                return customInput;
            }
            set
            {
                customInput = value;
            }
        }

        /// <summary>
        /// <para>Specify if the input is in use (true) or not (false), like enabled or disabled.</para>
        /// </summary>
        public virtual bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                // The callback runs only on an actual change, after the field is updated, so it
                // sees the new state. Setting the same value never calls it.
                if (!(isActive == value))
                {
                    isActive = value;
                    if (activeStateCallback != null)
                    {
                        activeStateCallback();
                    }
                }
            }
        }

        /// <summary>
        /// <para>Specify if the input is hidden.</para>
        /// </summary>
        public virtual bool IsHidden
        {
            get
            {
                return isHidden;
            }
            set
            {
                // Shares the callback with IsActive. A listener cannot tell which of the two
                // changed without reading both.
                if (!(isHidden == value))
                {
                    isHidden = value;
                    if (activeStateCallback != null)
                    {
                        activeStateCallback();
                    }
                }
            }
        }

        /// <summary>
        /// <para>Specify if the input is has the cursor over.</para>
        /// </summary>
        public virtual bool IsCursorOver
        {
            get
            {
                return isCursorOver;
            }
            set
            {
                // Unlike IsActive and IsHidden, this never runs the state callback.
                isCursorOver = value;
            }
        }

        /// <summary>
        /// <para>Callback for the IsActive setting.</para>
        /// <para>Only called on IsActive and IsHidden property changes</para>
        /// </summary>
        public virtual Notify ActiveStateCallback
        {
            get
            {
                return activeStateCallback;
            }
            set
            {
                activeStateCallback = value;
            }
        }

        /// <summary>
        /// <para>The input's highlight color.</para>
        /// </summary>
        public virtual Color HighlightColor
        {
            get
            {
                return highlightColor;
            }
            set
            {
                highlightColor = value;
            }
        }

        /// <summary>
        /// <para>Override to use hold to accept dialog cancel inputs.</para>
        /// </summary>
        public virtual ToggleSettingOverride UseHoldAccept
        {
            get
            {
                return useHoldAccept;
            }
            set
            {
                useHoldAccept = value;
            }
        }

        /// <summary>
        /// <para>A drag content to use instead of the main content, e.g. an icon icon of the module.</para>
        /// </summary>
        public virtual IContent DragContent
        {
            get
            {
                return dragContent;
            }
            set
            {
                dragContent = value;
            }
        }

        /// <summary>
        /// <para>Can this content be dragged?</para>
        /// </summary>
        public virtual bool CanDrag
        {
            get
            {
                // Depends on DragContent and the active state only, not on IsDragable. An inactive
                // input can be dragged only when DragInactive is set. Without drag content it can
                // never be dragged.
                return DragContent != null && (IsActive || DragInactive);
            }
        }

        /// <summary>
        /// <para>Allows dragging the input also if it is inactive.</para>
        /// </summary>
        public virtual bool DragInactive
        {
            get
            {
                return dragInactive;
            }
            set
            {
                dragInactive = value;
            }
        }

        /// <summary>
        /// <para>Sets the input as dragable.</para>
        /// </summary>
        public virtual bool IsDragable
        {
            get
            {
                return isDragable;
            }
            set
            {
                isDragable = value;
            }
        }

        /// <summary>
        /// <para>Accepts dragging only if the inputt was hold that many frames.</para>
        /// </summary>
        public virtual int ClickDragCount
        {
            get
            {
                return clickDragCount;
            }
            set
            {
                // Stored without checks. The default of -1 is kept until a value is assigned.
                clickDragCount = value;
            }
        }

        /// <summary>
        /// <para>Blocks dragging an element over other elements, so the dragged element keeps it's position.</para>
        /// </summary>
        public virtual bool BlockDragSort
        {
            get
            {
                return blockDragSort;
            }
            set
            {
                blockDragSort = value;
            }
        }

        #endregion Properties

        /// <summary>
        /// <para>Creates an IContent representation from the content object.</para>
        /// </summary>
        public virtual IContent ToIContent()
        {
            // Each call returns a new adapter that reads this content live, so later changes show
            // through it.
            return new InputContent(this);
        }

        public override void ReplaceSpecials(VariableHandler handler)
        {
            // The description is treated like main and additional content, so its codes are
            // replaced as well.
            base.ReplaceSpecials(handler);

            if (description != null)
            {
                description.ReplaceSpecials(handler);
            }
        }


        public override void Replace(string oldValue, string newValue)
        {
            base.Replace(oldValue, newValue);

            if (description != null)
            {
                // A null replacement becomes "", the same as the base handling for main and
                // additional content.
                description.Replace(oldValue, newValue ?? "");
            }
        }

        public override void Replace(string[] oldValue, string[] newValue)
        {
            base.Replace(oldValue, newValue);

            // A null array leaves the description unchanged, just as the base call skips
            // everything.
            if (oldValue != null)
            {
                if (description != null)
                {
                    description.Replace(oldValue, newValue);
                }
            }
        }

        public override void Replace(string oldValue, UIContent other)
        {
            base.Replace(oldValue, other);

            if (description != null)
            {
                // The description uses the other content's main text, never its additional
                // contents. A null other or a null main content inserts "".
                description.Replace(oldValue, other != null && other.mainContent != null ? other.mainContent.Text : "");
            }
        }

        public override void ReplaceContent(IContent content)
        {
            // The description's codes are resolved from the same content as the main and
            // additional contents.
            base.ReplaceContent(content);

            if (description != null)
            {
                description.ReplaceContent(content);
            }
        }

        public override void ReplaceContent(IContent content, string name, string shortName, string description, string icon, string customContent, string typeName, string typeShortName, string typeDescription, string typeIcon, string typeCustomContent)
        {
            base.ReplaceContent(content, name, shortName, description, icon, customContent, typeName, typeShortName, typeDescription, typeIcon, typeCustomContent);

            // The parameter named description hides the field, so the field is reached through
            // this.
            if (this.description != null)
            {
                this.description.ReplaceContent(content, name, shortName, description, icon, customContent, typeName, typeShortName, typeDescription, typeIcon, typeCustomContent);
            }
        }
    }
}
