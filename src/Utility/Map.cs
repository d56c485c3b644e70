using System.Collections.Generic;

namespace Utility
{
    /// <summary>
    /// Dictionary with a Begin/Next walk over a snapshot of its keys, so entries may be removed
    /// while walking. Key and Value hold the current entry.
    /// </summary>
    public class Map<K, V> : Dictionary<K, V>
    {
        List<K> walkKeys = new List<K>();
        int walkIndex;

        public K Key { get; private set; }
        public V Value { get; private set; }

        public void Begin()
        {
            walkKeys.Clear();
            walkKeys.AddRange(Keys);
            walkIndex = -1;
        }

        /// <summary>
        /// Moves to the next entry still present; false when the walk is over.
        /// </summary>
        public bool Next()
        {
            while (++walkIndex < walkKeys.Count)
            {
                V value;
                if (TryGetValue(walkKeys[walkIndex], out value))
                {
                    Key = walkKeys[walkIndex];
                    Value = value;
                    return true;
                }
            }
            return false;
        }
    }
}
