/*
 * Keeps the response cache in one folder under the persistent data path; Init creates that folder,
 * and CachePath turns "purchased/star" into the file "purchased_star".
 */
using UnityEngine;
using System.IO;

public static class GrSerializer {
	public static void Init() {
		Directory.CreateDirectory(Application.persistentDataPath + "/cache");
	}

	// one file a request path
	public static string CachePath(string path) {
		return Application.persistentDataPath + "/cache/" + path.Replace('/', '_');
	}
}
