// Engine stand-in (UnityEngine): the console log. Everything the engine and the stand-ins log goes here.
namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) {
			System.Console.WriteLine(message);
		}
	}
}
