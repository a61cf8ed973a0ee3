/*
 * Maps an outer key to an inner dictionary of second keys to values, creating each inner
 * dictionary on first read through the indexer.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    new public Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
            {
                Add(key, new Dictionary<T2, T3>());
            }
            Dictionary<T2, T3> value = null;
            TryGetValue(key, out value);

            return value;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> dict;
        TryGetValue(key1, out dict);
        // An absent outer key leaves dict null, so the pair reports false.
        if (dict == null) return false;

        return dict.ContainsKey(key2);
    }
}
