using UnityEngine;

namespace TalteBex
{
    public static class JalnovexTools
    {
        /// <summary>
        /// A copy of the prefab placed under parent, returned as the prefab's type.
        /// </summary>
        public static T InstantiateAsChild<T>(T prefab, Transform parent) where T : Component
        {
            return Object.Instantiate(prefab, parent);
        }
    }
}
