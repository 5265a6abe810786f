using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Settings for texts of HUD navigation.
    /// </summary>
    public class HUDTextSettings : BaseData, IHUDTextSettings
    {
        /// <summary>
        /// Text with optional text codes for special content.
        /// </summary>
        [EditorHelp("Text", "The text that will be displayed."),
         EditorLabel("You can use content/scene object information of the HUD's user or the interaction:\n" +
                     "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
                     "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'"),
         EditorLanguageExport("HUDText")]
        public LanguageData<TextContent> text = new LanguageData<TextContent>("<name>");
        /// <summary>
        /// True to use the icon (texture/sprite) of the content/scene object information e.g. of the HUD's user or the interaction.
        /// </summary>
        [EditorHelp("Use Content Icon", "Use the icon (texture/sprite) of the content/scene object information.\nE.g. uses the HUD's user or the interaction displayed by the HUD."),
         EditorSeparator]
        public bool useContentIcon = true;
        /// <summary>
        /// True to automatically update this text setting in regular intervals (e.g. for game time text codes).
        /// </summary>
        [EditorHelp("Use Time Update", "Automatically update the content in regular intervals.\nE.g. enable this to update displayed game time via text code.")]
        public bool useTimeUpdate = false;
        /// <summary>
        /// The time in seconds between updates if "useTimeUpdate" is enabled.
        /// </summary>
        [EditorHelp("Update Every (s)", "The time in seconds between updates to the content."),
         EditorLimit(0.0f),
         EditorIndent,
         EditorCondition("useTimeUpdate", true),
         EditorEndCondition]
        public float updateEvery = 0.1f;
        /// <summary>
        /// The origin for variables used by text codes.
        /// </summary>
        [EditorSeparator,
         EditorTitleLabel("Variable Origin")]
        public VariableOrigin<GameObjectSelection> variableOrigin = new VariableOrigin<GameObjectSelection>();

        /// <summary>
        /// True if the user want's automatic updates of the navigation elements.
        /// </summary>
        public virtual bool HasTimeUpdate
        {
            get
            {
                return useTimeUpdate;
            }
        }

        /// <summary>
        /// Gets the time in seconds between updates.
        /// </summary>
        public virtual float UpdateEvery
        {
            get
            {
                return updateEvery;
            }
        }

        /// <summary>
        /// Gets the content used by this HUD navigation element at the given user.
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <returns>The content used by this HUD navigation element.</returns>
        public virtual UIText GetContent(DataCall call)
        {
            //get user
            IContent user = call.User as IContent;
            // Falls back to content found on the user's game object or its children when the user
            // itself isn't content.
            if (user == null)
            {
                user = call.UserGameObject != null ? ComponentHelper.GetContent(call.UserGameObject, ComponentScopeSingle.InChildren) : null;
            }
            //surface content
            UIText displayContent = text.Current;
            displayContent.ReplaceContent(user);
            // Custom codes are resolved against the global game variables, not the variable
            // origin.
            if(user is ICustomTextCodes)
            {
                //custom text codes
                ((ICustomTextCodes)user).ReplaceCustomTextCodes(ref displayContent.text, Maki.Game.Variables);
            }
            //look for special text codes (variables) and apply them to content (also custom text codes)
            displayContent.ReplaceSpecials(variableOrigin.GetFirstHandler(call));
            // Without a user the icon stays as set by the text; with a user, both texture and
            // sprite are replaced, even by null icons.
            if(useContentIcon == true && user != null)
            {
                displayContent.texture = user.GetIconTexture();
                displayContent.sprite = user.GetIconSprite();
            }
            return displayContent;
        }

        /// <summary>
        /// Collects the variable handlers used by this content.
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <returns>The used variable handlers, or null if the text uses no variables.</returns>
        public virtual List<VariableHandler> GetUsedHandlers(DataCall call)
        {
            // Handlers are only collected when the text has a variable code, so plain text never
            // registers for variable changes.
            if(text.Current.text.Contains(TextCode.Variable) == true)
            {
                return variableOrigin.GetHandlers(call);
            }
            return null;
        }

        /// <summary>
        /// Registers a notify to be called when any of the required values change.
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <param name="notify">Notify with any changes.</param>
        /// <param name="unregisterHandlers">The variable handlers used to register the notify (null if none was used before, returns variable handlers to be used in the future).</param>
        /// <param name="isTimeUpdate">Mark for timed updates.</param>
        public virtual void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
        {
            // May be null; the null check keeps a null from being handed back to the pool.
            List<VariableHandler> handlers = GetUsedHandlers(call);
            if(handlers != null)
            {
                if (handlers.Count > 0)
                {
                    if (unregisterHandlers == null)
                    {
                        unregisterHandlers = Maki.Pooling.VariableHandlerLists.Get();
                    }
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        // Same de-duplication rule as VariableHUDCondition.Register: each handler
                        // gets the notify at most once per shared list.
                        if (unregisterHandlers.Contains(handlers[i]) == false)
                        {
                            handlers[i].Changed += notify;
                            unregisterHandlers.Add(handlers[i]);
                        }
                    }
                }
                // Returns the collected list to the pool after the handlers are copied into
                // unregisterHandlers.
                Maki.Pooling.VariableHandlerLists.Add(handlers);
            }
            if (HasTimeUpdate == true)
            {
                // Only ever sets the flag to true, so an earlier element's time update is not
                // cleared by this one.
                isTimeUpdate = true;
            }
        }

        /// <summary>
        /// Unregisters a notify to be called when any of the required values change.
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <param name="notify">Notify with any changes.</param>
        /// <param name="unregisterHandlers">The variable handlers used to register the notify (null if none was used before, returns variable handlers to be used in the future).</param>
        public virtual void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
        {
            // The list isn't cleared or returned to the pool here; the caller keeps ownership.
            if (unregisterHandlers != null)
            {
                for (int i = 0; i < unregisterHandlers.Count; i++)
                {
                    unregisterHandlers[i].Changed -= notify;
                }
            }
        }
    }
}
