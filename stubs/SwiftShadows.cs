// Stand-in for the LostPolygon Swift Shadows package: SwiftShadow as a plain component, and its
// ExposedDictionary handed on to Dictionary.
using System.Collections.Generic;
using UnityEngine;

namespace LostPolygon.SwiftShadows
{
    // A unit's blob shadow; the game only finds it and hides its GameObject.
    public class SwiftShadow : MonoBehaviour
    {
    }
}

namespace LostPolygon.SwiftShadows.Internal
{
    public class ExposedDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public ExposedDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
        {
        }
    }
}
