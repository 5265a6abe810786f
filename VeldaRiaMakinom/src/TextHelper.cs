/*
 * Resolves text codes in display strings and offers small string, color and layer helpers.
 * ReplaceSpecials first runs the custom text codes, then, only if the text contains "<", it runs
 * ReplaceVariables, game time and date codes, and finally every registered extension callback.
 * Each placeholder kind is resolved in a loop: NextSpecialString pulls the text between a code
 * prefix and its end marker, the whole code is replaced, and the search restarts from position 0
 * until no complete code of that kind remains. The content and additional-content methods reuse
 * that loop to fill codes from an IContent or UIContent, or to strip them when none is given.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// A helper class for common string operations.
    /// </summary>
    public static class TextHelper
    {
        /// <summary>
        /// Replaces variables and other special strings in the text.
        /// </summary>
        public static string ReplaceSpecials(string text, VariableHandler handler)
        {
            // Converts the string to a UIText so the same replacement pipeline as the UIText
            // overload can be used, then hands back the changed text.
            var contentText = (UIText)text;
            ReplaceSpecials(contentText, handler);

            return contentText.text;
        }

        /// <summary>
        /// Replaces variables and other special strings in the text
        /// </summary>
        public static void ReplaceSpecials(UIText contentText, VariableHandler handler)
        {
            // First replace all custom variables
            Maki.TextCodes.ReplaceCustomTextCodes(contentText, handler);

            // Then replace the rest of the special texts
            if (contentText.text.Contains("<"))
            {
                // Replace text and number variables
                contentText.text = ReplaceVariables(contentText.text, handler);

                // Game specifics
                contentText.Replace(TextCode.GameTime, Maki.Game.GetTimeString());

                // Date codes are only searched for when TextCode.Date occurs in the text, so both
                // date loops are skipped otherwise. By this point the custom codes, variables and
                // game time have already been replaced.
                if (contentText.text.Contains(TextCode.Date))
                {
                    // Date UTC
                    var dateFormat = NextSpecialString(ref contentText.text, TextCode.DateUTC, 0);
                    // Each pass takes the format between the UTC prefix and the close tag,
                    // replaces that exact code with the current UTC time in that format, and
                    // searches from the start again. An empty format returns "", which ends the
                    // loop and leaves that code in place.
                    while (dateFormat != "")
                    {
                        contentText.Replace(TextCode.DateUTC + dateFormat + TextCode.CloseTag, DateTime.UtcNow.ToString(dateFormat));
                        dateFormat = NextSpecialString(ref contentText.text, TextCode.DateUTC, 0);
                    }

                    // Date Local
                    dateFormat = NextSpecialString(ref contentText.text, TextCode.DateLocal, 0);
                    // Same loop as the UTC codes, but it uses the local clock through
                    // DateTime.Now.
                    while (dateFormat != "")
                    {
                        contentText.Replace(TextCode.DateLocal + dateFormat + TextCode.CloseTag, DateTime.Now.ToString(dateFormat));
                        dateFormat = NextSpecialString(ref contentText.text, TextCode.DateLocal, 0);
                    }
                }
            }

            // External text replacement methods
            for (var n = 0; n < MakiExtensionCalls.TextHelper_ReplaceTextSpecials.Count; n++)
            {
                // Callbacks run in list order on the UIText after all built-in replacements, and
                // each one receives the same handler, which may be null here.
                MakiExtensionCalls.TextHelper_ReplaceTextSpecials[n].Invoke(contentText, handler);
            }
        }

        /// <summary>
        /// Replaces all variables with its values and returns the string.
        /// </summary>
        public static string ReplaceVariables(string text, VariableHandler handler)
        {
            // Without TextCode.Variable in the text, every loop is skipped and the text comes back
            // unchanged.
            if (text.Contains(TextCode.Variable))
            {
                // A null handler is swapped for a new VariableHandler so the Get calls below
                // always have an instance to work on.
                if (handler == null)
                {
                    handler = new VariableHandler();
                }

                // Replace strings
                var variableString = NextSpecialString(ref text, TextCode.VariableString, 0);
                // String values are passed through ReplaceVariables again before insertion, so
                // codes stored inside a string variable are resolved too. Strings come first in
                // this method, ahead of the other kinds.
                while (variableString != "")
                {
                    text = text.Replace(TextCode.VariableString + variableString + TextCode.CloseTag, handler != null ? ReplaceVariables(handler.GetString(variableString), handler) : "");
                    variableString = NextSpecialString(ref text, TextCode.VariableString, 0);
                }

                // Replace bools
                variableString = NextSpecialString(ref text, TextCode.VariableBool, 0);
                while (variableString != "")
                {
                    // Bool values are written with Boolean.ToString, so they appear as "True" or
                    // "False".
                    text = text.Replace(TextCode.VariableBool + variableString + TextCode.CloseTag, handler.GetBool(variableString).ToString());
                    variableString = NextSpecialString(ref text, TextCode.VariableBool, 0);
                }

                // Replace ints
                variableString = NextSpecialString(ref text, TextCode.VariableInt, 0);
                while (variableString != "")
                {
                    text = text.Replace(TextCode.VariableInt + variableString + TextCode.CloseTag, handler.GetInt(variableString).ToString());
                    variableString = NextSpecialString(ref text, TextCode.VariableInt, 0);
                }

                // Replace ints with a custom format
                variableString = NextSpecialString(ref text, TextCode.VariableCustomInt, 0);
                while (variableString != "")
                {
                    // The code body is a variable name and a format joined by
                    // TextCode.FormatSeparator. Adding 1 to IndexOf turns "not found" (-1) into 0,
                    // so the check requires a separator and at least one character after its first
                    // character.
                    var separatorPosition = variableString.IndexOf(TextCode.FormatSeparator, 0, StringComparison.Ordinal) + 1;
                    if (separatorPosition > 0 && separatorPosition < variableString.Length)
                    {
                        var jsonName = variableString.Substring(0, separatorPosition - 1);
                        var formatString = variableString.Substring(separatorPosition);
                        var number = handler.GetInt(jsonName);
                        // The full code is rebuilt from its parts and replaced with the int
                        // formatted by a .NET numeric format string; for example, "D3" turns 7
                        // into "007".
                        text = text.Replace(TextCode.VariableCustomInt + jsonName + TextCode.FormatSeparator + formatString + TextCode.CloseTag, number.ToString(formatString));
                        variableString = NextSpecialString(ref text, TextCode.VariableCustomInt, 0);
                    }
                    else
                    {
                        // A body without a usable separator stops this loop, so that code and any
                        // later custom-int codes stay unreplaced.
                        variableString = "";
                    }
                }

                // Replace floats
                variableString = NextSpecialString(ref text, TextCode.VariableFloat, 0);
                while (variableString != "")
                {
                    text = text.Replace(TextCode.VariableFloat + variableString + TextCode.CloseTag, handler.GetFloat(variableString).ToString());
                    variableString = NextSpecialString(ref text, TextCode.VariableFloat, 0);
                }
                variableString = NextSpecialString(ref text, TextCode.VariableIFloat, 0);
                while (variableString != "")
                {
                    // The cast to int truncates toward zero, so 3.9 is written as "3" and -2.7 as
                    // "-2".
                    var floatNr = (int)handler.GetFloat(variableString);
                    text = text.Replace(TextCode.VariableIFloat + variableString + TextCode.CloseTag, floatNr.ToString());
                    variableString = NextSpecialString(ref text, TextCode.VariableIFloat, 0);
                }

                // Replace floats with a custom format
                variableString = NextSpecialString(ref text, TextCode.VariableCustomFloat, 0);
                while (variableString != "")
                {
                    // Same name and format split as the custom-int codes, but it reads a float.
                    var separatorPosition = variableString.IndexOf(TextCode.FormatSeparator, 0, StringComparison.Ordinal) + 1;
                    if (separatorPosition > 0 && separatorPosition < variableString.Length)
                    {
                        var jsonName = variableString.Substring(0, separatorPosition - 1);
                        var formatString = variableString.Substring(separatorPosition);
                        var number = handler.GetFloat(jsonName);
                        // The float is written with the given format string; for example, "F2"
                        // turns 3.14159 into "3.14".
                        text = text.Replace(TextCode.VariableCustomFloat + jsonName + TextCode.FormatSeparator + formatString + TextCode.CloseTag, number.ToString(formatString));
                        variableString = NextSpecialString(ref text, TextCode.VariableCustomFloat, 0);
                    }
                    else
                    {
                        variableString = "";
                    }
                }

                // Replace Vector3 parts
                variableString = NextSpecialString(ref text, TextCode.VariableVector3X, 0);
                while (variableString != "")
                {
                    // The X, Y and Z codes each write a single component of the stored Vector3 as
                    // a float string, and they are handled before the full-vector codes.
                    text = text.Replace(TextCode.VariableVector3X + variableString + TextCode.CloseTag, handler.GetVector3(variableString).x.ToString());
                    variableString = NextSpecialString(ref text, TextCode.VariableVector3X, 0);
                }
                variableString = NextSpecialString(ref text, TextCode.VariableVector3Y, 0);
                while (variableString != "")
                {
                    text = text.Replace(TextCode.VariableVector3Y + variableString + TextCode.CloseTag, handler.GetVector3(variableString).y.ToString());
                    variableString = NextSpecialString(ref text, TextCode.VariableVector3Y, 0);
                }
                variableString = NextSpecialString(ref text, TextCode.VariableVector3Z, 0);
                while (variableString != "")
                {
                    text = text.Replace(TextCode.VariableVector3Z + variableString + TextCode.CloseTag, handler.GetVector3(variableString).z.ToString());
                    variableString = NextSpecialString(ref text, TextCode.VariableVector3Z, 0);
                }

                // Replace Vector3 full
                variableString = NextSpecialString(ref text, TextCode.VariableVector3, 0);
                while (variableString != "")
                {
                    // The full-vector code writes the whole vector using Unity's Vector3.ToString
                    // formatting.
                    text = text.Replace(TextCode.VariableVector3 + variableString + TextCode.CloseTag, handler.GetVector3(variableString).ToString());
                    variableString = NextSpecialString(ref text, TextCode.VariableVector3, 0);
                }
            }

            return text;

        }

        /// <summary>
        /// Get the value from a special text string. Returns -2 if the special string was not found.
        /// </summary>
        public static int NextSpecial(ref string text, string special, int startPosition)
        {
            // Uses TextCode.CloseTag as the end marker.
            return NextSpecial(ref text, special, TextCode.CloseTag, startPosition);
        }

        /// <summary>
        /// Get the value from a special text string. Returns -2 if the special string was not found.
        /// </summary>
        public static int NextSpecial(ref string text, string special, string specialEnd, int startPosition)
        {
            // Any exception inside is caught and logged as a warning, so it ends in -2. This
            // covers int.Parse failing on non-numeric content and a startPosition past the end of
            // text.
            try
            {
                var specialStart = text.IndexOf(special, startPosition, StringComparison.Ordinal);
                // The prefix is searched ordinally from startPosition, and the match must begin
                // before the last two characters of the text.
                if (specialStart != -1 && specialStart + 1 < text.Length - 1)
                {
                    // The end marker is searched only after the prefix, so characters of the
                    // prefix itself can never count as the end.
                    var specialEndStart =
                        text.IndexOf(specialEnd, specialStart + special.Length, StringComparison.Ordinal);
                    if (specialEndStart != -1)
                    {
                        // Parses the characters between the prefix and the end marker. With prefix
                        // "<a=" and end ">", the text "x<a=12>y" gives 12.
                        return
                            int.Parse(
                                text.Substring(specialStart + special.Length,
                                    specialEndStart - specialStart - special.Length));
                    }
                }
            }
            catch
            {
                Debug.LogWarning("Wrong use of text code: " + special);
            }

            // Also reached when the prefix or the end marker is missing, so callers see -2 for
            // both a missing code and a malformed one.
            return -2;
        }

        /// <summary>
        /// Get the value from a special text string. Returns an empty string "" if the special string was not found.
        /// </summary>
        public static string NextSpecialString(ref string text, string special, int startPosition)
        {
            // Uses TextCode.CloseTag as the end marker.
            return NextSpecialString(ref text, special, TextCode.CloseTag, startPosition);
        }

        /// <summary>
        /// Get the value from a special text string. Returns an empty string "" if the special string was not found.
        /// </summary>
        public static string NextSpecialString(ref string text, string special, string endSpecial, int startPosition)
        {
            // Any exception, such as a startPosition past the end of text, is caught, logged as a
            // warning and answered with "". text is taken by ref but only read here.
            try
            {
                var specialStart = text.IndexOf(special, startPosition, StringComparison.Ordinal);
                if (specialStart != -1 && specialStart + 1 < text.Length - 1)
                {
                    var specialEndStart =
                        text.IndexOf(endSpecial, specialStart + special.Length, StringComparison.Ordinal);
                    if (specialEndStart != -1)
                    {
                        // Returns the raw characters between the prefix and the first end marker
                        // after it. With prefix "<s=" and end ">", the text "a<s=hp>b" gives "hp".
                        // A code with nothing in between also yields "", which looks the same as
                        // not found.
                        return
                            text.Substring(specialStart + special.Length,
                                specialEndStart - specialStart - special.Length);
                    }
                }
            }
            catch
            {
                Debug.LogWarning("Wrong use of text code: " + special);
            }
            return "";
        }

        /// <summary>
        /// Replaces the content information of an item, group or recipe.
        /// </summary>
        public static void ReplaceContentInformation(ref string text, IContent content, string guid, string name, string shortName, string description, string icon, string customContent)
        {
            // Each non-empty argument is a code prefix that is completed with the guid and the
            // close tag. For example, prefix P and guid G become P + G + close tag, so only codes
            // for this specific content match.
            if (!string.IsNullOrEmpty(name))
            {
                name = name + guid + TextCode.CloseTag;
                if (text.Contains(name))
                {
                    // Name, short name and icon are wrapped in link tags whose ids start with
                    // "n:", "sn:" and "i:" plus the guid, which tells them apart. The description
                    // below is inserted without a link.
                    text = text.Replace(name, "<link=n:" + guid + ">" + content.GetName() + "</link>");
                }
            }
            if (!string.IsNullOrEmpty(shortName))
            {
                shortName = shortName + guid + TextCode.CloseTag;
                if (text.Contains(shortName))
                {
                    text = text.Replace(shortName, "<link=sn:" + guid + ">" + content.GetShortName() + "</link>");
                }
            }
            if (!string.IsNullOrEmpty(description))
            {
                description = description + guid + TextCode.CloseTag;
                if (text.Contains(description))
                {
                    text = text.Replace(description, content.GetDescription());
                }
            }
            if (!string.IsNullOrEmpty(icon))
            {
                icon = icon + guid + TextCode.CloseTag;
                if (text.Contains(icon))
                {
                    text = text.Replace(icon, "<link=i:" + guid + ">" + content.GetIconTextCode() + "</link>");
                }
            }
            if (!string.IsNullOrEmpty(customContent))
            {
                // Custom-content codes use TextCode.CustomContent after the guid and end with
                // TextCode.QuoteCloseTag. The key between them is passed to GetCustomContent, and
                // the loop repeats until no such code remains.
                var textToReplace = customContent + guid + TextCode.CustomContent;
                if (text.Contains(textToReplace))
                {
                    var contentString = NextSpecialString(ref text, textToReplace, TextCode.QuoteCloseTag, 0);
                    while (contentString != "")
                    {
                        text = text.Replace(textToReplace + contentString + TextCode.QuoteCloseTag, content.GetCustomContent(contentString));
                        contentString = NextSpecialString(ref text, textToReplace, TextCode.QuoteCloseTag, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the content information of an item, group or recipe.
        /// </summary>
        public static void ReplaceContentInformation(ref string text, IContent content, string name, string shortName, string description, string icon, string customContent)
        {
            // Here the arguments are complete codes, with no guid added. A null content still
            // matches the codes but replaces them with empty strings, so unresolved codes never
            // stay visible.
            if (content != null)
            {
                if (!string.IsNullOrEmpty(name) && text.Contains(name))
                {
                    text = text.Replace(name, content.GetName());
                }
                if (!string.IsNullOrEmpty(shortName) && text.Contains(shortName))
                {
                    text = text.Replace(shortName, content.GetShortName());
                }
                if (!string.IsNullOrEmpty(description) && text.Contains(description))
                {
                    text = text.Replace(description, content.GetDescription());
                }
                if (!string.IsNullOrEmpty(icon) && text.Contains(icon))
                {
                    text = text.Replace(icon, content.GetIconTextCode());
                }
                if (!string.IsNullOrEmpty(customContent) && text.Contains(customContent))
                {
                    // Each key between the custom prefix and the close tag is looked up with
                    // GetCustomContent, and the search restarts from the beginning after every
                    // replacement.
                    var contentString = NextSpecialString(ref text, customContent, TextCode.CloseTag, 0);
                    while (contentString != "")
                    {
                        text = text.Replace(customContent + contentString + TextCode.CloseTag, content.GetCustomContent(contentString));
                        contentString = NextSpecialString(ref text, customContent, TextCode.CloseTag, 0);
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(name) && text.Contains(name))
                {
                    text = text.Replace(name, "");
                }
                if (!string.IsNullOrEmpty(shortName) && text.Contains(shortName))
                {
                    text = text.Replace(shortName, "");
                }
                if (!string.IsNullOrEmpty(description) && text.Contains(description))
                {
                    text = text.Replace(description, "");
                }
                if (!string.IsNullOrEmpty(icon) && text.Contains(icon))
                {
                    text = text.Replace(icon, "");
                }
                if (!string.IsNullOrEmpty(customContent) && text.Contains(customContent))
                {
                    // Same loop as above, but each custom code is removed instead of filled in.
                    var contentString = NextSpecialString(ref text, customContent, TextCode.CloseTag, 0);
                    while (contentString != "")
                    {
                        text = text.Replace(customContent + contentString + TextCode.CloseTag, "");
                        contentString = NextSpecialString(ref text, customContent, TextCode.CloseTag, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the additional content of a UI Content.
        /// </summary>
        public static void ReplaceAdditionalContent(ref string text, Makinom.UI.UIContent content, string textCode)
        {
            // Follows the same pattern as ReplaceContentInformation: with a content object each
            // key fills its code through GetAdditionalContentText, and without one the codes are
            // removed.
            if (content != null)
            {
                if (!string.IsNullOrEmpty(textCode) && text.Contains(textCode))
                {
                    var contentString = NextSpecialString(ref text, textCode, TextCode.CloseTag, 0);
                    while (contentString != "")
                    {
                        text = text.Replace(textCode + contentString + TextCode.CloseTag,
                            content.GetAdditionalContentText(contentString));
                        contentString = NextSpecialString(ref text, textCode, TextCode.CloseTag, 0);
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(textCode) && text.Contains(textCode))
                {
                    var contentString = NextSpecialString(ref text, textCode, TextCode.CloseTag, 0);
                    while (contentString != "")
                    {
                        text = text.Replace(textCode + contentString + TextCode.CloseTag, "");
                        contentString = NextSpecialString(ref text, textCode, TextCode.CloseTag, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts spaces at word boundaries in camel- or Pascal-case text. "MaxHP" becomes "Max
        /// HP", "HPValue" becomes "HP Value" and "Use2DSpace" becomes "Use 2D Space".
        /// </summary>
        public static string AddSpaceBeforeUpper(string text)
        {
            // Null or empty input returns "", which keeps the text[0] access below in range.
            if (string.IsNullOrEmpty(text))
                return "";

            var newText = new StringBuilder();
            // The first character is copied as is, so a space is never placed in front of it.
            newText.Append(text[0]);
            for (var i = 1; i < text.Length; ++i)
            {
                // No space is added directly after an existing space, which keeps spacing single.
                if (text[i - 1] != ' ')
                {
                    if (i < text.Length - 1)
                    {
                        // A space goes before an upper-case letter that follows a lower-case
                        // letter, or before one that starts a new word followed by a lower-case
                        // letter, which splits "HPValue" before the V. A space also goes before
                        // "2D" or "3D".
                        if ((char.IsUpper(text[i]) &&
                             (char.IsLower(text[i - 1]) && char.IsLetter(text[i - 1]) ||
                              char.IsLower(text[i + 1])))
                            || ((text[i] == '2' || text[i] == '3') && text[i + 1] == 'D'))
                            newText.Append(' ');
                    }
                    else
                    {
                        // The last character has no next character to check, so only a
                        // lower-to-upper change adds a space there.
                        if (char.IsLower(text[i - 1]) && char.IsLetter(text[i - 1]) && char.IsUpper(text[i]))
                            newText.Append(' ');
                    }
                }

                newText.Append(text[i]);
            }

            return newText.ToString();
        }

        /// <summary>
        /// Puts begin in front of text and end after it, with no checks.
        /// </summary>
        public static string Enclose(string text, string begin, string end)
        {
            return begin + text + end;
        }

        /// <summary>
        /// Returns the text between the first begin and the last end. The start is one character
        /// past where begin begins, so "a(b(c))d" with "(" and ")" yields "b(c)". If begin is
        /// missing, the start falls to 0, and if end is missing or the length comes out negative,
        /// the result is "".
        /// </summary>
        public static string GetEnclosed(string text, string begin, string end)
        {
            var initialPos = text.IndexOf(begin, StringComparison.Ordinal) + 1;
            var length = text.LastIndexOf(end, StringComparison.Ordinal) - initialPos;

            if (length < 0)
                return "";

            return text.Substring(initialPos, length);
        }

        /// <summary>
        /// Only the first ordinal match is replaced, and the text is returned unchanged when search
        /// is not found. An empty search matches at 0, so replace is put in front of the text.
        /// </summary>
        public static string ReplaceFirst(string text, string search, string replace)
        {
            var pos = text.IndexOf(search, StringComparison.Ordinal);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }

        /// <summary>
        /// The regex is built once and shared. \s+ matches runs of spaces, tabs and line breaks, so
        /// each run is removed in a single match.
        /// </summary>
        private static readonly Regex WhitespaceRegex = new Regex(@"\s+");

        public static string RemoveAllWhitespaces(string text)
        {
            return WhitespaceRegex.Replace(text, "");
        }

        /// <summary>
        /// Writes the color as eight upper-case hex digits in RGBA order, so (255, 128, 0, 255)
        /// becomes "FF8000FF"; GetColor reads this back.
        /// </summary>
        public static string GetColorString(Color32 color)
        {
            return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
        }

        /// <summary>
        /// Only the alpha byte is written, so alpha 128 becomes "80".
        /// </summary>
        public static string GetColorAlphaString(Color32 color)
        {
            return color.a.ToString("X2");
        }

        /// <summary>
        /// Expects exactly eight hex digits in RRGGBBAA order. Any other length, or null, gives
        /// white, and non-hex characters make byte.Parse throw, which is not caught. The Color32 is
        /// converted to a 0-1 Color on return.
        /// </summary>
        public static Color GetColor(string hex)
        {
            if (hex != null && hex.Length == 8)
            {
                return new Color32(
                    byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
                    byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
                    byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber),
                    byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber)
                    );
            }

            return Color.white;
        }

        public static string GetLayerMaskNames(LayerMask layerMask)
        {
            // A value of -1 has all 32 bits set, so it is reported as "Everything" rather than
            // listing every layer.
            if (layerMask.value == -1)
            {
                return "Everything";
            }
            if (layerMask.value == 0)
            {
                return "Nothing";
            }

            var builder = new StringBuilder();
            // Tests each of the 32 layer bits; 1 << 31 is int.MinValue but is still compared
            // correctly. Mask 5 sets bits 0 and 2, so the names of layers 0 and 2 are listed.
            for (var i = 0; i < 32; i++)
            {
                var layer = 1 << i;
                if ((layerMask & layer) == layer)
                {
                    var name = LayerMask.LayerToName(i);
                    // Layers with no name are skipped, so set bits for unnamed layers do not show
                    // up in the list.
                    if (!string.IsNullOrEmpty(name))
                    {
                        // The separator ", " goes only between names, so the result has no leading
                        // or trailing comma.
                        if (builder.Length > 0)
                        {
                            builder.Append(", ");
                        }
                        builder.Append(name);
                    }
                }
            }

            return builder.ToString();
        }
    }
}
