/*
 * Checks a game object's name, tag or attached component against a configured value, with an
 * option to invert the result. The static CheckObject combines a list of such checks under an All
 * or One rule.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    public class MachineStartObjectCheck : BaseData
    {
        [EditorHelp("Check Type", "Select how the object will be checked:\n- Name: The object's name will be checked.\n- Tag: The object's tag will be checked.\n- Component: The object is checked for an attached component.")]
        public FindObjectTypeSimple type = FindObjectTypeSimple.Name;
        [EditorHelp("Name", "The name or tag of the object, or the name of the component.")]
        [EditorWidth(true)]
        public string name = "";
        [EditorHelp("Check Type", "The check is valid if:\n- Is Equal: The game object's name/tag equals the defined value.\n- Starts With: The game object's name/tag starts with the defined value.\n- Ends With: The game object's name/tag ends with the defined value.\n- Contains: The game object's name/tag contains the defined value.")]
        [EditorCondition("type", FindObjectTypeSimple.Name), EditorCondition("type", FindObjectTypeSimple.Tag), EditorEndCondition]
        public StringValueCheck check = StringValueCheck.IsEqual;
        [EditorHelp("Is Valid", "The check must be valid to use the game object.\nIf disabled, the check must be invalid (e.g. name doesn't contain the defined value).")]
        public bool isValid = true;

        /// <summary>
        /// Compares the raw outcome with isValid, so isValid false inverts it. For example, with
        /// name "Enemy", StartsWith and isValid true, an object named "Enemy_01" passes; with
        /// isValid false the same object fails.
        /// </summary>
        public bool CheckObject(GameObject gameObject)
        {
            if(type == FindObjectTypeSimple.Name)
                return isValid == gameObject.name.CheckValue(name, check);
            else if(FindObjectTypeSimple.Tag == type)
                return isValid == gameObject.tag.CheckValue(name, check);
            else if(FindObjectTypeSimple.Component == type)
                return isValid == (ComponentHelper.Get(gameObject, name) != null);
            // Any other check type fails, whatever isValid is set to.
            return false;
        }

        /// <summary>
        /// Same merging as component conditions: an empty array passes, One returns at the first
        /// passing check, and All returns at the first failing one. For example, with [fails,
        /// passes], One returns true at the second entry while All returns false at the first.
        /// </summary>
        public static bool CheckObject(GameObject gameObject, Needed needed, MachineStartObjectCheck[] objectCheck)
        {
            if(objectCheck.Length != 0)
            {
                for(int i = 0; i < objectCheck.Length; i++)
                {
                    if(objectCheck[i].CheckObject(gameObject))
                    {
                        if(Needed.One == needed)
                            return true;
                    }
                    else
                    {
                        if(Needed.All == needed)
                            return false;
                    }
                }
                if(Needed.All == needed)
                    return true;

                return false;
            }
            return true;
        }
    }
}
