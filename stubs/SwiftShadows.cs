// Stand-in for the IxdaRen Swift Shadows package: SwiftShadow as a plain component, and its
// ExposedDictionary handed on to Dictionary.
using System.Collections.Generic;
using UnityEngine;

namespace IxdaRen.SwiftShadows
{
    // A unit's blob shadow; the game only finds it and hides its GameObject.
    public class SwiftShadow : MonoBehaviour
    {
    }
}

namespace IxdaRen.SwiftShadows.Internal
{
    public class ExposedDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public ExposedDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
        {
        }
    }
}
