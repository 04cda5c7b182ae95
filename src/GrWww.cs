/*
 * Runs game server requests as coroutines. CallRequest starts Request, which fetches or posts and
 * waits for the reply. A successful body is written to the file cache and then sent to the
 * caller's callback; a failure is only logged. GrWwwRequest also reads that cache back and checks
 * its age.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class GrWww : MonoBehaviour {
	public string baseUrl;

	public void CallRequest(GrWwwRequest request) {
		StartCoroutine(Request(request));
	}

	IEnumerator Request(GrWwwRequest request) {
		string url = baseUrl + request.path;
		// Without a form this is a plain fetch; with one it is a post.
		WWW www = request.form == null ? new WWW(url) : new WWW(url, request.form);
		yield return www;
		if (string.IsNullOrEmpty(www.error)) {
			request.SaveCache(www.bytes);
			// The reply goes out only when both a callback name and a caller are set.
			if (request.callback != null && request.caller != null) {
				request.caller.SendMessage(request.callback, new GrWwwResponse(www.bytes));
			}
		}
		else {
			Debug.Log("GrWww " + url + " : " + www.error);
		}
	}
}

public class GrWwwRequest {
	public Transform caller;
	public string path;
	public WWWForm form;
	public string callback;

	public GrWwwRequest(Transform caller, string path, WWWForm form, string callback) {
		this.caller = caller;
		this.path = path;
		this.form = form;
		this.callback = callback;
	}

	// true when the cached body is younger than seconds
	public bool checkCache(float seconds) {
		string file = GrSerializer.CachePath(path);
		// A body written 30 seconds ago counts for checkCache(60) but not for checkCache(20).
		return File.Exists(file) && (System.DateTime.UtcNow - File.GetLastWriteTimeUtc(file)).TotalSeconds < seconds;
	}

	public GrWwwResponse GetResponse() {
		string file = GrSerializer.CachePath(path);
		if (File.Exists(file)) {
			return new GrWwwResponse(File.ReadAllBytes(file));
		}
		return null;
	}

	public void SaveCache(byte[] body) {
		File.WriteAllBytes(GrSerializer.CachePath(path), body);
	}
}

public class GrWwwResponse {
	public byte[] body;

	public GrWwwResponse(byte[] body) {
		this.body = body;
	}
}
