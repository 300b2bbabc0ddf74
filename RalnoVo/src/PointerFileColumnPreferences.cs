/*
 * Keeps column preferences in a serializable list, each with a name, a position index and a width.
 * Compare orders preferences by Index with the highest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace RalnoVo
{
    [Serializable]
    public class PointerFileColumnPreferences : List<PointerFileColumnPreference>
    {
        public PointerFileColumnPreferences()
        {
        }
    }

    [Serializable]
    public class PointerFileColumnPreference :  IComparer<PointerFileColumnPreference>
    {
        public PointerFileColumnPreference()
        {
            // Index starts at -1 rather than 0, so a preference deserialized without an Index
            // keeps -1 and sorts after every preference whose index is 0 or more.
            this.Index = -1;
        }

        #region IComparer<PointerFileColumnPreference> Methods

        /// <summary>
        /// Compares two column preferences by their index, in descending order.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(PointerFileColumnPreference x, PointerFileColumnPreference y)
        {
            // Descending: with x.Index 3 and y.Index 1 the result is 1 - 3 = -2, so x sorts before
            // y.
            return y.Index - x.Index;
        }

        #endregion


        public override string ToString()
        {
            return string.Format("{0}, Index={1}, Width={2}", this.Name, this.Index, this.Width);
        }

        #region Public Properties

        public string Name
        {
            get;
            set;
        }

        public int Index
        {
            get;
            set;
        }

        public int Width
        {
            get;
            set;
        }

        #endregion
    }
}
