/*
 * Orders verbs by where their registry location sits in a supplied group list, for non-generic
 * sorts.
 */
using System.Collections;
using System.Collections.Generic;
namespace FileAssociationLibrary
{
    public class ContextMenuVerbSorter : IComparer
    {
        List<RegistryLocation> GroupOrder;

        public ContextMenuVerbSorter(List<RegistryLocation> GroupOrderList)
        {
            GroupOrder = GroupOrderList;
        }

        public int Compare(object x, object y)
        {
            // Returns the difference of the two indexes: locations at 2 and 0 give 2, so x sorts
            // later. An unlisted location has index -1 and sorts first.
            return GroupOrder.IndexOf((x as Verb).Location) - GroupOrder.IndexOf((y as Verb).Location);
        }
    }
}
