/*
 * Caches each collider's renderer bounds, keyed by the collider's instance ID, so repeat lookups
 * skip the renderer until Clear empties it.
 */
using System.Collections.Generic;
using LostPolygon.SwiftShadows.Internal;
using UnityEngine;

namespace LostPolygon.SwiftShadows {
	public class ColliderToRendererBoundsCache {
		private readonly ExposedDictionary<Collider, Bounds> _map = new ExposedDictionary<Collider, Bounds>(new ColliderEqualityComparer());

		public bool GetRendererBoundsFromCollider(Collider collider, out Bounds bounds) {
			// On a miss, the bounds are read once from a Renderer on the collider's object and
			// stored, so later calls return that stored value.
			if (!_map.TryGetValue(collider, out bounds)) {
				Renderer renderer = collider.GetComponent<Renderer>();
				// A collider without a Renderer returns false and is not cached.
				if (ReferenceEquals(renderer, null))
					return false;

				bounds = renderer.bounds;
				_map.Add(collider, bounds);
			}


			return true;
		}

		public void Clear() {
			_map.Clear();
		}

		private sealed class ColliderEqualityComparer : IEqualityComparer<Collider> {
			public bool Equals(Collider x, Collider y) {
				return true;
			}

			public int GetHashCode(Collider obj) {
				return obj.GetInstanceID();
			}
		}
	}
}
