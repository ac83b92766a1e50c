using System.Collections;
using Org.BouncyCastle.Utilities.Collections;

namespace Org.BouncyCastle.Utilities.Collections
{

    /// <summary>
    /// Untyped set over plain objects, so callers cast elements themselves and equality follows
    /// each element's own Equals and GetHashCode.
    /// </summary>
    public interface ISet : ICollection, IEnumerable
    {
        /// <summary>
        /// Adding an element already present leaves the set unchanged, because a set holds each
        /// element once.
        /// </summary>
        void Add(object o);

        //
        // Summary:
        //     add the contents of another list to this one.
        //
        // Parameters:
        //   e:
        //     the enumeration of items to be added.
        void AddAll(IEnumerable e);

        //
        // Summary:
        //     clear the list.
        void Clear();

        //
        // Summary:
        //     check to see if the list contains the object given by the parameter.
        //
        // Parameters:
        //   o:
        //     the object to be tested.
        //
        // Returns:
        //     true if o is contained in this list.
        bool Contains(object o);

        //
        // Summary:
        //     check to see if the set is fixed in size.
        bool IsFixedSize { get; }

        //
        // Summary:
        //     check to see if the set is read-only.
        bool IsReadOnly { get; }

        //
        // Summary:
        //     check to see if the list is empty.
        bool IsEmpty { get; }

        //
        // Summary:
        //     remove an item from the list.
        //
        // Parameters:
        //   o:
        //     the item to be removed.
        void Remove(object o);

        //
        // Summary:
        //     remove all the elements of enumeration e.
        //
        // Parameters:
        //   e:
        //     enumeration of items to be removed.
        void RemoveAll(IEnumerable e);
    }
}
