/*
 * Spawns a copy of a GameObject loaded from Resources by path.
 */
using UnityEngine;

namespace PlayLevel {
	public class BlockScript : MonoBehaviour {
		public static void GenerateEnemy(string prefab, Vector3 position, Quaternion rotation) {
			Instantiate(Resources.Load(prefab, typeof(GameObject)), position, rotation);
		}
	}
}
