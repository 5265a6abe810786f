/*
 * Holds a main portrait plus optional portraits keyed by a string, and can produce a copy with its
 * own dictionary.
 */
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
    public class UIPortrait
    {
        public IPortrait mainPortrait;
        /// <summary>
        /// Stays null until the first AddAdditionalPortrait call.
        /// </summary>
        public Dictionary<string, IPortrait> additionalPortrait;

        public UIPortrait()
        {
            
        }

        public UIPortrait(IPortrait mainPortrait)
        {
            this.mainPortrait = mainPortrait;
        }

        public virtual void AddAdditionalPortrait(string content, IPortrait portrait)
        {
            if (additionalPortrait == null)
            {
                additionalPortrait = new Dictionary<string, IPortrait>();
                additionalPortrait.Add(content, portrait);
            }
            else
            {
                // Indexer assignment replaces the portrait for a key that is already present
                // instead of throwing.
                additionalPortrait[content] = portrait;
            }
        }

        public virtual UIPortrait GetCopy()
        {
            // Always builds a base UIPortrait, so subclass state is not carried over; the copy
            // gets a new dictionary but shares the same portrait objects.
            UIPortrait ret = new UIPortrait();
            ret.mainPortrait = mainPortrait;
            if (additionalPortrait != null)
            {
                foreach (var item in additionalPortrait)
                {
                    ret.AddAdditionalPortrait(item.Key, item.Value);
                }
            }
            return ret;
        }
    }
}
