/*
 * Builds the catalogue of rich-text markup codes offered for TextMeshPro text. The four basic
 * styles get their opening and closing tags, and every other code is grouped into three named
 * collections: Text, Position and Sprite. Each entry pairs a label and description with an opening
 * template, a closing template and zero or more attributes. An empty closing template marks a tag
 * that stands alone. The bracketed indices in a template line up with the attributes in the order
 * they are passed. Construction runs the base constructor and then Init, which rebuilds everything
 * and calls the base Init only at the end.
 */
using UnityEngine;
using TMPro;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Predefined text codes for Unity UI.
    /// </summary>
    public class UnityUITextCodes : BaseUITextCodes
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public UnityUITextCodes() : base()
        {
            // Init runs only after the base constructor has finished, so a new object already
            // holds the full set of codes. Init begins by clearing the other list, so calling it
            // again later rebuilds the same three collections instead of stacking copies of them.
            Init();
        }

        /// <summary>
        /// Initialize all codes.
        /// </summary>
        public override void Init()
        {
            // Reset sets the opening and closing tag on each of the four basic style members,
            // which are never added to the other list. These are the plain TextMeshPro bold,
            // italic, strikethrough and underline tags, and none of them takes an attribute.
            bold.Reset("<b>", "</b>");
            italic.Reset("<i>", "</i>");
            strikethrough.Reset("<s>", "</s>");
            underline.Reset("<u>", "</u>");

            // The other list is emptied before anything is added, so Init replaces the collections
            // rather than appending to them. Without this, each extra call would add another Text,
            // Position and Sprite collection, leaving duplicate entries under the same names.
            other.Clear();

            #region Text
            // In the Text collection each template holds only the bare value: the color templates
            // already contain the '#', and the size and spacing templates already contain the px,
            // em or % unit. If [0] is filled with 15, Font Size (px) opens as <size=15px> and
            // closes with </size>. The increase and decrease codes carry the + or - sign in the
            // template itself, so a value of 4 gives <size=+4px> or <size=-4px>. Only the three
            // absolute font size codes pass a trailing number (15, 5, 20) to their Float
            // attribute. Align, case, No Parse, Non-Breaking Space and the script codes take no
            // attribute, and Page Break has an empty closing template.
            other.Add(new TextCodeCollection("Text", "", new TextCodeSingle[] {
				#region Color Code
				new TextCodeSingle(
					"Color",
					"Change the color text color.",
					"<color=#[0]>",
					"</color>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.ColorBgra, "Color", "Select the color that will be used.")
				),
				#endregion

				#region Alpha Code
				new TextCodeSingle(
					"Alpha",
					"Select the color's alpha value that will be used.",
					"<alpha=#[0]>",
					"</color>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.ColorAlpha, "Color (Alpha)", "Select the color's alpha value that will be used.")
				),
				#endregion

				#region Mark
				new TextCodeSingle(
					"Mark",
					"Mark the text with a color - adds an overlay on top of the text.",
					"<mark=#[0]>",
					"</mark>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.ColorBgra, "Mark Color", "Select the color used to mark the text.")
				),
				#endregion

				#region Font Size Codes
				new TextCodeSingle(
					"Font Size (px)",
					"Change the font size (in pixels).",
					"<size=[0]px>",
					"</size>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Font Size (px)", "Define the font size (in pixels).", 15f)
				),
				new TextCodeSingle(
					"Font Size (em)",
					"Change the font size (in font units).",
					"<size=[0]em>",
					"</size>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Font Size (em)", "Define the font size (in font units).", 5f)
				),
				new TextCodeSingle(
					"Font Size (%)",
					"Change the font size (in percent).",
					"<size=[0]%>",
					"</size>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Font Size (%)", "Define the font size (in percent).", 20f)
				),
				new TextCodeSingle(
					"Increase Font Size (px)",
					"Increase the font size, based on the original font size (in pixels).",
					"<size=+[0]px>",
					"</size>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Increase Font Size (px)", "Define the number by which the font size will increase (in pixels).")
				),
				new TextCodeSingle(
					"Decrease Font Size (px)",
					"Decrease the font size, based on the original font size (in pixels).",
					"<size=-[0]px>",
					"</size>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Decrease Font Size (px)", "Define the number by which the font size will decrease (in pixels).")
				),
				#endregion

				#region Font
				new TextCodeSingle(
					"Font",
					"Change the used font.",
					"<font=\"[0]\">",
					"</font>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.String, "Font Asset Name", "Define the name of the font asset that will be used.")
				),
				new TextCodeSingle(
					"Font and Material",
					"Change the used font and material.",
					"<font=\"[0]\" material=\"[1]\">",
					"</font>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.String, "Font Asset Name", "Define the name of the font asset that will be used."),
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.String, "Material Asset Name", "Define the name of the material asset that will be used.")
				),
				#endregion

				#region Align
				new TextCodeSingle(
					"Align Left",
					"Align the text to the left.",
					"<align=\"left\">",
					"</align>"
				),
				new TextCodeSingle(
					"Align Center",
					"Align the text at the center.",
					"<align=\"center\">",
					"</align>"
				),
				new TextCodeSingle(
					"Align Right",
					"Align the text to the right.",
					"<align=\"right\">",
					"</align>"
				),
				#endregion

				#region Spacing Codes
				new TextCodeSingle(
					"Character Spacing (px)",
					"Change the spacing between characters (in pixels).",
					"<cspace=[0]px>",
					"</cspace>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Character Spacing (px)", "Define the spacing between characters (in pixels).")
				),
				new TextCodeSingle(
					"Character Spacing (em)",
					"Change the spacing between characters (in font units).",
					"<cspace=[0]em>",
					"</cspace>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Character Spacing (em)", "Define the spacing between characters (in font units).")
				),
				new TextCodeSingle(
					"Monospacing (px)",
					"Change the text to use monospacing (in pixels).",
					"<mspace=[0]px>",
					"</mspace>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Monospacing (px)", "Define the monospacing (in pixels).")
				),
				new TextCodeSingle(
					"Monospacing (em)",
					"Change the text to use monospacing (in font units).",
					"<mspace=[0]em>",
					"</mspace>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Monospacing (em)", "Define the monospacing (in font units).")
				),
				#endregion

				#region Case Codes
				new TextCodeSingle(
					"Lowercase",
					"Shows text in all-lowercase letters.",
					"<lowercase>",
					"</lowercase>"
				),
				new TextCodeSingle(
					"Uppercase",
					"Shows text in all-uppercase letters.",
					"<uppercase>",
					"</uppercase>"
				),
				new TextCodeSingle(
					"Smallcaps",
					"Shows text in all-uppercase letters, decreasing the size of all characters that weren't originally uppercase.",
					"<smallcaps>",
					"</smallcaps>"
				),
				#endregion

				#region Page Break
				new TextCodeSingle(
					"Page Break",
					"Add a page break.\nThis cuts the text into separate blocks. The text object has to be set to page overflow mode for this to work.",
					"<page>",
					""
				),
				#endregion

				#region No Parse
				new TextCodeSingle(
					"No Parse",
					"Disables rich-text parsing.",
					"<noparse>",
					"</noparse>"
				),
				#endregion

				#region Non-Breaking Space
				new TextCodeSingle(
					"Non-Breaking Space",
					"Prevent text from being separated by word wrapping.",
					"<nobr>",
					"</nobr>"
				),
				#endregion

				#region Style Code
				new TextCodeSingle(
					"Style",
					"Use a custom style.",
					"<style=\"[0]\">",
					"</style>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.String, "Style Name", "Define the name of style that will be used.")
				),
				#endregion

				#region Sub- and Superscript Token
				new TextCodeSingle(
					"Subscript",
					"Place the text as subscript.",
					"<sub>",
					"</sub>"
				),
				new TextCodeSingle(
					"Superscript",
					"Place the text as superscript.",
					"<sup>",
					"</sup>"
				),
				#endregion
			}));
            #endregion

            #region Position
            // The Position collection follows the same pattern as Text: the unit sits in the
            // template after [0], so each attribute holds a plain Float, as in <indent=10%>. The
            // pos and space codes have an empty closing template, so each acts at a single point
            // in the text instead of wrapping a span. Margin, Margin Left and Margin Right all
            // close with the same </margin> tag, and each code comes in px, em and, in most
            // groups, % forms that differ only in that suffix.
            other.Add(new TextCodeCollection("Position", "", new TextCodeSingle[] {
				#region Numeric Code
				new TextCodeSingle(
					"Horizontal Position (px)",
					"Change the horizontal position of the text (in pixels).",
					"<pos=[0]px>",
					"",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Horizontal Position (px)", "Define the horizontal position that will be used (in pixels).")
				),
				new TextCodeSingle(
					"Horizontal Position (em)",
					"Change the horizontal position of the text (in font units).",
					"<pos=[0]em>",
					"",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Horizontal Position (em)", "Define the horizontal position that will be used (in font units).")
				),
				new TextCodeSingle(
					"Horizontal Position (%)",
					"Change the horizontal position of the text (in percent).",
					"<pos=[0]%>",
					"",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Horizontal Position (%)", "Define the horizontal position that will be used (in percent).")
				),
				#endregion

				#region Space Token
				new TextCodeSingle(
					"Horizontal Space (px)",
					"Add a horizontal offset (in pixels).",
					"<space=[0]px>",
					"",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Horizontal Space (px)", "Define the horizontal offset that will be used (in pixels).")
				),
				new TextCodeSingle(
					"Horizontal Space (em)",
					"Add a horizontal offset (in font units).",
					"<space=[0]em>",
					"",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Horizontal Space (em)", "Define the horizontal offset that will be used (in font units).")
				),
				#endregion

				#region Indent Code
				new TextCodeSingle(
					"Indentation (px)",
					"Change the indentation of the text (in pixels).",
					"<indent=[0]px>",
					"</indent>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Indentation (px)", "Define the indentation that will be used (in pixels).")
				),
				new TextCodeSingle(
					"Indentation (em)",
					"Change the indentation of the text (in font units).",
					"<indent=[0]em>",
					"</indent>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Indentation (em)", "Define the indentation that will be used (in font units).")
				),
				new TextCodeSingle(
					"Indentation (%)",
					"Change the indentation of the text (in percent).",
					"<indent=[0]%>",
					"</indent>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Indentation (%)", "Define the indentation that will be used (in percent).")
				),
				#endregion

				#region Line Height Code
				new TextCodeSingle(
					"Line Height (px)",
					"Change the line height (in pixels).",
					"<line-height=[0]px>",
					"</line-height>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Line Height (px)", "Define the line height that will be used (in pixels).")
				),
				new TextCodeSingle(
					"Line Height (em)",
					"Change the line height (in font units).",
					"<line-height=[0]em>",
					"</line-height>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Line Height (em)", "Define the line height that will be used (in font units).")
				),
				new TextCodeSingle(
					"Line Height (%)",
					"Change the line height (in percent).",
					"<line-height=[0]%>",
					"</line-height>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Line Height (%)", "Define the line height that will be used (in percent).")
				),
				#endregion

				#region Line Indent Code
				new TextCodeSingle(
					"Line Indentation (px)",
					"Add a line indention for every new text line (in pixels).",
					"<line-indent=[0]px>",
					"</line-indent>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Line Indentation (px)", "Define the line indentation that will be used for every new text line (in pixels).")
				),
				new TextCodeSingle(
					"Line Indentation (em)",
					"Add a line indention for every new text line (in font units).",
					"<line-indent=[0]em>",
					"</line-indent>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Line Indentation (em)", "Define the line indentation that will be used for every new text line (in font units).")
				),
				new TextCodeSingle(
					"Line Indentation (%)",
					"Add a line indention for every new text line (in percent).",
					"<line-indent=[0]%>",
					"</line-indent>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Line Indentation (%)", "Define the line indentation that will be used for every new text line (in percent).")
				),
				#endregion

				#region Margin Code
				new TextCodeSingle(
					"Margin (px)",
					"Change the margin of the text (in pixels).",
					"<margin=[0]px>",
					"</margin>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Margin (px)", "Define the margin that will be used (in pixels).")
				),
				new TextCodeSingle(
					"Margin (em)",
					"Change the margin of the text (in font units).",
					"<margin=[0]em>",
					"</margin>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Margin (em)", "Define the margin that will be used (in font units).")
				),
				new TextCodeSingle(
					"Margin (%)",
					"Change the margin of the text (in percent).",
					"<margin=[0]%>",
					"</margin>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Margin (%)", "Define the margin that will be used (in percent).")
				),
				new TextCodeSingle(
					"Margin Left (px)",
					"Change the left margin of the text (in pixels).",
					"<margin-left=[0]px>",
					"</margin>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Margin Left (px)", "Define the left margin that will be used (in pixels).")
				),
				new TextCodeSingle(
					"Margin Left (em)",
					"Change the left margin of the text (in font units).",
					"<margin-left=[0]em>",
					"</margin>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Margin Left (em)", "Define the left margin that will be used (in font units).")
				),
				new TextCodeSingle(
					"Margin Left (%)",
					"Change the left margin of the text (in percent).",
					"<margin-left=[0]%>",
					"</margin>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Margin Left (%)", "Define the left margin that will be used (in percent).")
				),
				new TextCodeSingle(
					"Margin Right (px)",
					"Change the right margin of the text (in pixels).",
					"<margin-right=[0]px>",
					"</margin>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Margin Right (px)", "Define the right margin that will be used (in pixels).")
				),
				new TextCodeSingle(
					"Margin Right (em)",
					"Change the right margin of the text (in font units).",
					"<margin-right=[0]em>",
					"</margin>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Margin Right (em)", "Define the right margin that will be used (in font units).")
				),
				new TextCodeSingle(
					"Margin Right (%)",
					"Change the right margin of the text (in percent).",
					"<margin-right=[0]%>",
					"</margin>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Margin Right (%)", "Define the right margin that will be used (in percent).")
				),
				#endregion

				#region Vertical Offset Code
				new TextCodeSingle(
					"Vertical Offset (px)",
					"Change the vertical offset of the text (in pixels).",
					"<voffset=[0]px>",
					"</voffset>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Vertical Offset (px)", "Define the vertical offset that will be used (in pixels).")
				),
				new TextCodeSingle(
					"Vertical Offset (em)",
					"Change the vertical offset of the text (in font units).",
					"<voffset=[0]em>",
					"</voffset>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Vertical Offset (em)", "Define the vertical offset that will be used (in font units).")
				),
				#endregion

				#region Width Codes
				new TextCodeSingle(
					"Text Width (px)",
					"Change the width of the text area (in pixels).",
					"<width=[0]px>",
					"</width>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Text Width (px)", "Define the width that will be used for the text area (in pixels).")
				),
				new TextCodeSingle(
					"Text Width (em)",
					"Change the width of the text area (in font units).",
					"<width=[0]em>",
					"</width>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Text Width (em)", "Define the width that will be used for the text area (in font units).")
				),
				new TextCodeSingle(
					"Text Width (%)",
					"Change the width of the text area (in percent).",
					"<width=[0]%>",
					"</width>",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Float, "Text Width (%)", "Define the width that will be used for the text area (in percent).")
				)
				#endregion
			}));
            #endregion

            #region Sprite
            // The Sprite codes cover every mix of an optional sprite asset, an index or a name,
            // and either a tint flag or a color. When an asset name is present it takes [0], which
            // moves the index or name to [1] and the last part to [2]. The Tint attribute uses the
            // constructor that takes no type and has the fixed text " tint=1". Its templates put
            // [n] directly against the previous placeholder, so that leading space is what
            // separates the two parts, as in <sprite index=3 tint=1>. The color variants put the
            // space and '#' in the template instead. All eight codes have an empty closing
            // template.
            other.Add(new TextCodeCollection("Sprite", "", new TextCodeSingle[] {
				#region Sprite Token
				new TextCodeSingle(
					"Sprite (Index)",
					"Use a sprite.",
					"<sprite index=[0][1]>",
					"",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Int, "Sprite Index", "Define the index of the sprite that will be used."),
					new TextCodeSingle.Attribute("Tint", "Use the current text color to tint the sprite.", " tint=1")
				),
				new TextCodeSingle(
					"Sprite (Name)",
					"Use a sprite.",
					"<sprite name=\"[0]\"[1]>",
					"",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.String, "Sprite Name", "Define the name of the sprite that will be used."),
					new TextCodeSingle.Attribute("Tint", "Use the current text color to tint the sprite.", " tint=1")
				),
				new TextCodeSingle(
					"Sprite (Index+Color)",
					"Use a sprite.",
					"<sprite index=[0] color=#[1]>",
					"",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Int, "Sprite Index", "Define the index of the sprite that will be used."),
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.ColorBgra, "Color", "Select the color that will be used.")
				),
				new TextCodeSingle(
					"Sprite (Name+Color)",
					"Use a sprite.",
					"<sprite name=\"[0]\" color=#[1]>",
					"",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.String, "Sprite Name", "Define the name of the sprite that will be used."),
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.ColorBgra, "Color", "Select the color that will be used.")
				),
				new TextCodeSingle(
					"Sprite (Asset+Index)",
					"Use a sprite from a sprite asset.",
					"<sprite=\"[0]\" index=[1][2]>",
					"",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.String, "Asset Name", "Define the name of the sprite asset that will be used."),
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Int, "Sprite Index", "Define the index of the sprite that will be used."),
					new TextCodeSingle.Attribute("Tint", "Use the current text color to tint the sprite.", " tint=1")
				),
				new TextCodeSingle(
					"Sprite (Asset+Name)",
					"Use a sprite from a sprite asset.",
					"<sprite=\"[0]\" name=\"[1]\"[2]>",
					"",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.String, "Asset Name", "Define the name of the sprite asset that will be used."),
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.String, "Sprite Name", "Define the name of the sprite that will be used."),
					new TextCodeSingle.Attribute("Tint", "Use the current text color to tint the sprite.", " tint=1")
				),
				new TextCodeSingle(
					"Sprite (Asset+Index+Color)",
					"Use a sprite from a sprite asset.",
					"<sprite=\"[0]\" index=[1] color=#[2]>",
					"",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.String, "Asset Name", "Define the name of the sprite asset that will be used."),
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.Int, "Sprite Index", "Define the index of the sprite that will be used."),
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.ColorBgra, "Color", "Select the color that will be used.")
				),
				new TextCodeSingle(
					"Sprite (Asset+Name+Color)",
					"Use a sprite from a sprite asset.",
					"<sprite=\"[0]\" name=\"[1]\" color=#[2]>",
					"",
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.String, "Asset Name", "Define the name of the sprite asset that will be used."),
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.String, "Sprite Name", "Define the name of the sprite that will be used."),
					new TextCodeSingle.Attribute(TextCodeSingle.Attribute.AttributeType.ColorBgra, "Color", "Select the color that will be used.")
				)
				#endregion
			}));
            #endregion

            // The base Init is called last, after the basic styles are reset and the other list
            // has been cleared and filled. At that point the list holds exactly the Text, Position
            // and Sprite collections built above, in that order.
            base.Init();
        }
    }
}
