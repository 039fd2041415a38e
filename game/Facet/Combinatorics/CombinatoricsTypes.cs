/*
 * Combinatorics types: a repetition option, and an internal interface for collections enumerated
 * as lists that have a count and bounds.
 */
using System.Collections;
using System.Collections.Generic;

namespace Facet.Combinatorics
{
    public enum GenerateOption
    {
        WithoutRepetition = 0,
        WithRepetition = 1,
    }

    internal interface IMetaCollection<T> : IEnumerable, IEnumerable<IList<T>>
    {
        long Count { get; }
        GenerateOption Type { get; }
        int UpperIndex { get; }
        int LowerIndex { get; }
    }
}
