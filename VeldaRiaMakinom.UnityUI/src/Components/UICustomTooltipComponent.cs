using VeldaRia.Makinom.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VeldaRia.Makinom.Components
{


    /// <summary>
    /// This component allows to change to custom tooltips (if the game's UI implementation allows it).
    /// </summary>
    [AddComponentMenu("Makinom/UI/UI Custom Tooltip")]
    public class UICustomTooltipComponent : SerializedBehaviour<UICustomTooltipComponent.Settings>, IPointerEnterHandler, IPointerExitHandler
    {
        //Stored variables
        protected bool isCursorOver = false;
        protected CustomTooltipContent content;



        //Create content
        protected virtual void CreateContent()
        {
            // Built once from the current language and cached, so a later language change does not
            // refresh it.
            content = new CustomTooltipContent(
                settings.customTooltipKey,
                settings.languageContent.Current.name,
                settings.languageContent.Current.ShortName,
                settings.languageContent.Current.description,
                settings.languageContent.Current.icon.image.sprite,
                settings.languageContent.Current.icon.image.texture);
        }


        //Cursor Over
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            // A tooltip further down already used the event, so the innermost element's tooltip
            // wins.
            if (!eventData.used)
            {
                isCursorOver = true;

                if (content == null)
                {
                    CreateContent();
                }

                // Only after the content exists is the event consumed and the tooltip shown.
                if (content != null)
                {
                    Maki.UI.UICursorContent = content;
                    eventData.Use();
                }
            }
        }
        //Cursor Exit
        public virtual void OnPointerExit(PointerEventData eventData)
        {
            if (!eventData.used && isCursorOver && (eventData.pointerCurrentRaycast.gameObject == null || !eventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(transform)))   //Make sure it's the right UI element
            {
                isCursorOver = false;

                // The shared cursor content is only cleared if it is still this tooltip, so
                // another element's tooltip is not removed.
                if (content != null && Maki.UI.UICursorContent == content)    //Make sure the own tooltip is used
                {
                    Maki.UI.UICursorContent = null;
                }
            }
        }

        //Set cursor override if the cursor is still over
        protected virtual void Start()
        {
            // An enter that arrived before Start is applied here so the tooltip shows without
            // another pointer move.
            if (isCursorOver)
            {
                if (content == null)
                {
                    CreateContent();
                }

                if (content != null)
                {
                    Maki.UI.UICursorContent = content;
                }
            }
        }
        //Reset cursor override if still used
        protected virtual void OnDisable()
        {
            // Clears only this tooltip, leaving one set by another element in place.
            if (isCursorOver && content != null && Maki.UI.UICursorContent == content) //Make sure the own tooltip is used
            {
                Maki.UI.UICursorContent = null;
            }
        }




        /// <summary>
        /// This component's settings.
        /// </summary>
        public class Settings : BaseData
        {
            [EditorHelp("Custom Tooltip Key", "Define a key to identify this custom tooltip (or leave it empty).\nTooltip HUDs can use this to define which custom tooltips they can display.")]
            [EditorWidth(true)]
            public string customTooltipKey = "";
            public LanguageData<ContentInformation> languageContent = new LanguageData<ContentInformation>();
        }
    }
}
