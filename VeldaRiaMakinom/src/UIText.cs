using UnityEngine;
using System;
using System.Text.RegularExpressions;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
  /// <summary>
  /// A text with optional sprite and texture images and a HUD reference, supporting the replacement of text codes.
  /// </summary>
  public class UIText
  {
    /// <summary>
    /// The reference to an optional sprite image.
    /// </summary>
    public Sprite sprite;

    /// <summary>
    /// The reference to an optional texture image.
    /// </summary>
    public Texture texture;

    /// <summary>
    /// The HUD this text is used in, if any.
    /// </summary>
    public UIHUD hud;

    /// <summary>
    /// The text string.
    /// </summary>
    public string text = "";

    /// <summary>
    /// Set once special text codes have been replaced. Later calls to ReplaceSpecials,
    /// ReplaceVariables and the Text getter then skip the replacement, so it runs at most once per
    /// instance. Set() and the copy constructor do not copy this flag.
    /// </summary>
    private bool specialsReplaced = false;

    // *************************************************************
    // * Constructor                                               *
    // *************************************************************

    /// <summary>
    /// Initializes a new instance of the <see cref="VeldaRia.Makinom.UIText"/> class.
    /// </summary>
    public UIText()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VeldaRia.Makinom.UIText"/> class.
    /// </summary>
    /// <param name="text">Text.</param>
    public UIText(string text)
    {
      this.text = text;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VeldaRia.Makinom.UIText"/> class.
    /// </summary>
    /// <param name="text">Text.</param>
    /// <param name="sprite">Sprite.</param>
    /// <param name="texture">Texture.</param>
    public UIText(string text, Sprite sprite, Texture texture)
    {
      this.text = text;
      this.sprite = sprite;
      this.texture = texture;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VeldaRia.Makinom.UIText"/> class.
    /// </summary>
    /// <param name="text">Text.</param>
    public UIText(string text, Sprite sprite, Texture texture, VariableHandler handler)
    {
      this.text = text;
      this.sprite = sprite;
      this.texture = texture;
      // Replace specials.
      ReplaceSpecials(handler);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VeldaRia.Makinom.UIText" /> class
    /// with the possibilty to add name/icon/customcontent variables of actors
    /// </summary>
    /// <param name="text">The text to use.</param>
    /// <param name="schematic">The schematic instance where this text was used in by an actor.</param>
    /// <param name="actorID">The ID of the actor that used this text.</param>
    public UIText(string text, Schematic schematic, int actorID, VariableHandler handler)
    {
      this.text = text;
      if (schematic != null)
      {
        // Actor codes are replaced before the general specials. This lets the general pass still
        // handle any codes that the actor values bring in.
        ReplaceActorSpecials(schematic, actorID);
      }
      // Replace specials.
      ReplaceSpecials(handler);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VeldaRia.Makinom.UIText" /> class
    /// can also add name/icon/customcontent variables of actors
    /// </summary>
    /// <param name="content">Content.</param>
    /// <param name="schematic">The schematic instance where this text was used in by an actor.</param>
    /// <param name="actorID">The ID of the actor that used this text.</param>
    public UIText(TextImageContent content, Schematic schematic, int actorID, VariableHandler handler)
    {
      // Start.
      text = "";
      // This constructor can be reached for an existing content object, so the flag is reset.
      // Otherwise the replacement below could be skipped.
      specialsReplaced = false;
      // Read content.
      text = (string)content.text;
      // A null content or a null content.image throws here. Unlike the implicit operator, this
      // constructor has no null check.
      sprite = content.image.sprite;
      texture = content.image.texture;
      if (schematic != null)
      {
        ReplaceActorSpecials(schematic, actorID);
      }
      // Replace specials.
      ReplaceSpecials(handler);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VeldaRia.Makinom.UIText"/> class.
    /// </summary>
    /// <param name="other">Other.</param>
    public UIText(UIText other)
    {
      // Copies text, images and HUD but not specialsReplaced. A copy therefore runs
      // ReplaceSpecials again on first access to Text, even if the source already had.
      Set(other);
    }

    /// <summary>
    /// Set the specified variable.
    /// </summary>
    /// <param name="other">Other.</param>
    public void Set(UIText other)
    {
      text = other.text;
      sprite = other.sprite;
      texture = other.texture;
      hud = other.hud;
    }

    /// <summary>
    /// Operator overload.
    /// </summary>
    /// <param name="text">Text.</param>
    public static implicit operator UIText(string text)
    {
      // A null string gives an empty instance whose text is "", not null.
      return text == null ? new UIText() : new UIText(text);
    }

    /// <summary>
    /// Operator overload.
    /// </summary>
    /// <returns>This string object.</returns>
    /// <param name="content">Text content.</param>
    public static implicit operator UIText(TextImageContent content)
    {
      // Only the content object is null-checked. A null content.image still throws.
      return content == null ? new UIText() : new UIText((string)content.text, content.image.sprite, content.image.texture);
    }

    /// <summary>
    /// The main text.
    /// </summary>
    /// <returns>Returns the text as a string.</returns>
    public override string ToString()
    {
      return text;
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <value>string : the text of this UIText object.</value>
    public string Text
    {
      get
      {
        if (!specialsReplaced)
        {
          // Lazy replacement: reading Text replaces specials with the global variables the first
          // time. ToString() returns the raw text without doing this.
          ReplaceSpecials(Maki.Game.Variables);
        }
        return text;
      }
    }

    /// <summary>
    /// Determines whether text A contains B.
    /// </summary>
    /// <returns><c>true</c> A contains B; otherwise, <c>false</c>.</returns>
    public bool Contains(string text)
    {
      // Throws if text is null, which the public field allows.
      return this.text.Contains(text);
    }

    /// <summary>
    /// Determines whether the text is null or empty.
    /// </summary>
    /// <returns><c>true</c> if text is null or empty; otherwise, <c>false</c>.</returns>
    public static bool IsNullOrEmpty(UIText text)
    {
      return text == null || text.IsEmpty;
    }

    /// <summary>
    /// Gets a bool value indicating where the string is null or empty.
    /// </summary>
    /// <value>bool : (true) if the text is null or empty, (false) if not.</value>
    public bool IsEmpty
    {
      get
      {
        return string.IsNullOrEmpty(text);
      }
    }

    /// <summary>
    /// Sets the sprite and texture with the assets of a content class.
    /// </summary>
    /// <param name="content">The content class of which to use the sprite and texture assets from.</param>
    public void UseContentIcons(IContent content)
    {
      if (content != null)
      {
        sprite = content.GetIconSprite();
        texture = content.GetIconTexture();
      }
      else
      {
        sprite = null;
        texture = null;
      }
    }
    /// <summary>
    /// Replaces the additional content.
    /// </summary>
    /// <param name="content">The UI Content.</param>
    /// <param name="textCode">The text code.</param>
    public void ReplaceAdditionalContent(UIContent content, string textCode)
    {
      TextHelper.ReplaceAdditionalContent(ref text, content, textCode);
    }

    /// <summary>
    /// Replaces the content and its typed content information with the public variables of an content object and its more typed content object.
    /// </summary>
    /// <param name="content">The content object.</param>
    public void ReplaceContent(IContent content)
    {
      ReplaceContent(content, TypeContentHelper.Get(content));
    }

    /// <summary>
    /// Replaces the content and the typed content information with the public variable of an content object and its typed content object.
    /// </summary>
    /// <param name="content">The content object.</param>
    /// <param name="typeContent">The typed content object.</param>
    public void ReplaceContent(IContent content, IContent typeContent)
    {
      // Custom content codes end in '=' because the key follows in the text. The closing part is
      // handled inside TextHelper.
      TextHelper.ReplaceContentInformation(ref text, content, "<name>", "<shortname>", "<description>", "<icon>", "<customcontent=");
      TextHelper.ReplaceContentInformation(ref text, typeContent, "<typename>", "<typeshortname>", "<typedescription>", "<typeicon>", "<typecustomcontent=");
    }

    /// <summary>
    /// Replaces the content and its typed content information with the public variables of an content object and its typed content object with custom text codes.
    /// </summary>
    /// <param name="content">The content object.</param>
    /// <param name="name">The name text code.</param>
    /// <param name="shortName">The short name text code.</param>
    /// <param name="description">The description text code.</param>
    /// <param name="icon">The icon text code.</param>
    /// <param name="customContent">The custom content text code.</param>
    /// <param name="typeName">The typed content name text code.</param>
    /// <param name="typeShortName">The typed content short name text code.</param>
    /// <param name="typeDescription">The typed content description text code.</param>
    /// <param name="typeIcon">The typed content icon text code.</param>
    /// <param name="typeCustomContent">The typed content custom content text code.</param>
    public void ReplaceContent(IContent content, string name, string shortName, string description, string icon, string customContent, string typeName, string typeShortName, string typeDescription, string typeIcon, string typeCustomContent)
    {
      TextHelper.ReplaceContentInformation(ref text, content, name, shortName, description, icon, customContent);
      TextHelper.ReplaceContentInformation(ref text, TypeContentHelper.Get(content), typeName, typeShortName, typeDescription, typeIcon, typeCustomContent);
    }

    /// <summary>
    /// Replaces text.
    /// </summary>
    /// <param name="oldText">Old text.</param>
    /// <param name="newText">New text.</param>
    public void Replace(string oldText, string newText)
    {
      // Skips an empty search string, because string.Replace throws on "". A null oldText is not
      // caught here.
      if (oldText != "")
      {
        text = text.Replace(oldText, newText);
      }
    }

    /// <summary>
    /// Replaces multiple texts.
    /// </summary>
    /// <param name="oldText">An array of the old texts.</param>
    /// <param name="newText">An array of the new texts.</param>
    public void Replace(string[] oldText, string[] newText)
    {
      if (oldText != null)
      {
        if (newText == null)
        {
          for (int i = 0; i < oldText.Length; i++)
          {
            // With no replacement array, every listed code is removed.
            text = text.Replace(oldText[i], "");
          }
        }
        else
        {
          for (int i = 0; i < oldText.Length; i++)
          {
            // If newText is shorter than oldText, the extra old texts are replaced with "". For
            // example, 3 old texts and 1 new text: index 0 gets newText[0], and indices 1 and 2
            // are removed.
            text = text.Replace(oldText[i], i < newText.Length ? newText[i] : "");
          }
        }
      }
    }

    /// <summary>
    /// Removes the empty lines of the text.
    /// </summary>
    public void RemoveEmptyLines()
    {
      // In Multiline mode, ^\s*$\n removes each whitespace-only line together with its line break.
      // The second alternative strips every '\r', and TrimEnd drops trailing whitespace. For
      // example, "a\r\n\r\nb\n" becomes "a\nb".
      text = Regex.Replace(text, @"^\s*$\n|\r", string.Empty, RegexOptions.Multiline).TrimEnd();
    }

    // Inner part - Makinom specials
    // **************************************************************

    /// <summary>
    /// Searches for special text and replaces it with the assigned variables.
    /// </summary>
    /// <param name="handler">VariableHandler to use, or null if to use the Maki.Game.Variables.</param>
    public void ReplaceSpecials(VariableHandler handler)
    {
      if (!specialsReplaced)
      {
        TextHelper.ReplaceSpecials(this, handler);
        specialsReplaced = true;
      }
    }

    /// <summary>
    /// Searches for variable text codes and replaces them with the assigned variables.
    /// </summary>
    /// <param name="handler">VariableHandler to use, or null if to use the Maki.Game.Variables.</param>
    public void ReplaceVariables(VariableHandler handler)
    {
      if (!specialsReplaced)
      {
        // Unlike ReplaceSpecials, this does not set specialsReplaced. Variables can be replaced
        // first and the full special pass still runs later.
        text = TextHelper.ReplaceVariables(text, handler);
      }
    }

    /// <summary>
    /// Searches for special text and replaces it with the assigned actor variables.
    /// </summary>
    /// <param name="schematic">The schematic used by the current actor.</param>
    /// <param name="actorID">The ID of the current actor.</param>
    public void ReplaceActorSpecials(Schematic schematic, int actorID)
    {
      // Check if it contains actor commands.
      if (text.Contains(TextCode.Actor))
      {
        // Variable access content.
        int index;

        // Variable custom content.
        string customContentText;

        // Search for text codes that access an actors name.
        index = TextHelper.NextSpecial(ref text, TextCode.ActorName, 0);
        // NextSpecial is always called from position 0, so each loop ends only when no occurrences
        // remain. If Replace left the code in the text, the loop would never end. -2 means no
        // further code was found.
        while (index != -2)
        {
          Replace(TextCode.ActorName + index + TextCode.CloseTag, schematic.GetActorName(index));
          index = TextHelper.NextSpecial(ref text, TextCode.ActorName, 0);
        }

        // Search for text codes that access an actors short name.
        index = TextHelper.NextSpecial(ref text, TextCode.ActorShortName, 0);
        while (index != -2)
        {
          Replace(TextCode.ActorShortName + index + TextCode.CloseTag, schematic.GetActorShortName(index));
          index = TextHelper.NextSpecial(ref text, TextCode.ActorShortName, 0);
        }

        // Search for text codes that access an actors description.
        index = TextHelper.NextSpecial(ref text, TextCode.ActorDescription, 0);
        while (index != -2)
        {
          IContent aContent = schematic.GetActorContent(index);
          Replace(TextCode.ActorDescription + index + TextCode.CloseTag, aContent != null ? aContent.GetDescription() : "");
          index = TextHelper.NextSpecial(ref text, TextCode.ActorDescription, 0);
        }

        // Search for text codes that access an actors icon.
        index = TextHelper.NextSpecial(ref text, TextCode.ActorIcon, 0);
        while (index != -2)
        {
          IContent aContent = schematic.GetActorContent(index);
          Replace(TextCode.ActorIcon + index + TextCode.CloseTag, aContent != null ? aContent.GetIconTextCode() : "");
          index = TextHelper.NextSpecial(ref text, TextCode.ActorIcon, 0);
        }

        // Search for text codes that access an actors custom content.
        if (text.Contains(TextCode.ActorCustomContent))
        {
          // Custom content codes carry both an actor index and a key. The outer loop finds the
          // index, and the inner loop replaces each key used with that index.
          index = TextHelper.NextSpecial(ref text, TextCode.ActorCustomContent, TextCode.CustomContent, 0);
          while (index != -2)
          {
            IContent aContent = schematic.GetActorContent(index);
            string startTag = TextCode.ActorCustomContent + index + TextCode.CustomContent;
            if (text.Contains(startTag))
            {
              customContentText = TextHelper.NextSpecialString(ref text, startTag, TextCode.QuoteCloseTag, 0);
              // An empty string means no further key for this start tag. The loop restarts from 0
              // each time for the same reason as the index loops.
              while (customContentText != "")
              {
                Replace(startTag + customContentText + TextCode.QuoteCloseTag, aContent != null ? aContent.GetCustomContent(customContentText) : "");
                customContentText = TextHelper.NextSpecialString(ref text, startTag, TextCode.QuoteCloseTag, 0);
              }
            }
            index = TextHelper.NextSpecial(ref text, TextCode.ActorCustomContent, TextCode.CustomContent, 0);
          }
        }

        // Search for text codes that access an actors typed content name.
        index = TextHelper.NextSpecial(ref text, TextCode.ActorTypeName, 0);
        while (index != -2)
        {
          IContent aContent = schematic.GetActorContent(index);
          IContent tContent = TypeContentHelper.Get(aContent);
          Replace(TextCode.ActorTypeName + index + TextCode.CloseTag, tContent != null ? tContent.GetName() : "");
          index = TextHelper.NextSpecial(ref text, TextCode.ActorTypeName, 0);
        }

        // Search for text codes that access an actors typed content short name.
        index = TextHelper.NextSpecial(ref text, TextCode.ActorTypeShortName, 0);
        while (index != -2)
        {
          IContent aContent = schematic.GetActorContent(index);
          IContent tContent = TypeContentHelper.Get(aContent);
          Replace(TextCode.ActorTypeShortName + index + TextCode.CloseTag, tContent != null ? tContent.GetShortName() : "");
          index = TextHelper.NextSpecial(ref text, TextCode.ActorTypeShortName, 0);
        }

        // Search for text codes that access an actors typed content description.
        index = TextHelper.NextSpecial(ref text, TextCode.ActorTypeDescription, 0);
        while (index != -2)
        {
          IContent aContent = schematic.GetActorContent(index);
          IContent tContent = TypeContentHelper.Get(aContent);
          Replace(TextCode.ActorTypeDescription + index + TextCode.CloseTag, tContent != null ? tContent.GetDescription() : "");
          index = TextHelper.NextSpecial(ref text, TextCode.ActorTypeDescription, 0);
        }

        // Search for text codes that access an actors typed content icon.
        index = TextHelper.NextSpecial(ref text, TextCode.ActorTypeIcon, 0);
        while (index != -2)
        {
          IContent aContent = schematic.GetActorContent(index);
          IContent tContent = TypeContentHelper.Get(aContent);
          Replace(TextCode.ActorTypeIcon + index + TextCode.CloseTag, tContent != null ? tContent.GetIconTextCode() : "");
          index = TextHelper.NextSpecial(ref text, TextCode.ActorTypeIcon, 0);
        }

        // Search for text codes that access an actors typed custom content.
        if (text.Contains(TextCode.ActorTypeCustomContent))
        {
          index = TextHelper.NextSpecial(ref text, TextCode.ActorTypeCustomContent, TextCode.CustomContent, 0);
          while (index != -2)
          {
            IContent aContent = schematic.GetActorContent(index);
            IContent tContent = TypeContentHelper.Get(aContent);
            string startTag = TextCode.ActorTypeCustomContent + index + TextCode.CustomContent;
            if (text.Contains(startTag))
            {
              customContentText = TextHelper.NextSpecialString(ref text, startTag, TextCode.QuoteCloseTag, 0);
              while (customContentText != "")
              {
                Replace(startTag + customContentText + TextCode.QuoteCloseTag, tContent != null ? tContent.GetCustomContent(customContentText) : "");
                customContentText = TextHelper.NextSpecialString(ref text, startTag, TextCode.QuoteCloseTag, 0);
              }
            }
            index = TextHelper.NextSpecial(ref text, TextCode.ActorTypeCustomContent, TextCode.CustomContent, 0);
          }
        }
      }
      // This runs even when the text holds no actor codes. It dereferences schematic, so callers
      // must pass a non-null schematic; the constructors check this first.
      schematic.ReplaceActorTextCodes(this, actorID);
    }
  }
}
