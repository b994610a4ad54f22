// Stand-in for UnityEngine.Assertions' Assert and AssertionException: checks that throw when they fail.
namespace UnityEngine.Assertions {
	public class AssertionException : System.Exception {
		public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
	}

	/// <summary>
	/// Unity's Assert methods are conditional on UNITY_ASSERTIONS and vanish from builds without
	/// it; here they always run.
	/// </summary>
	public static class Assert {
		public static void IsTrue(bool condition, string message = null) { if (!condition) throw new AssertionException("Value was False", message); }
		public static void IsFalse(bool condition, string message = null) { if (condition) throw new AssertionException("Value was True", message); }
		public static void IsNull(object value, string message = null) { if (!IsNullValue(value)) throw new AssertionException("Value was not Null", message); }
		public static void IsNotNull(object value, string message = null) { if (IsNullValue(value)) throw new AssertionException("Value was Null", message); }
		public static void AreEqual<T>(T expected, T actual, string message = null) {
			if (!System.Collections.Generic.EqualityComparer<T>.Default.Equals(expected, actual)) throw new AssertionException("Values are not equal. Expected: " + expected + " == " + actual, message);
		}
		public static void AreNotEqual<T>(T expected, T actual, string message = null) {
			if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(expected, actual)) throw new AssertionException("Values are equal. Expected: " + expected + " != " + actual, message);
		}
		static bool IsNullValue(object value) { var o = value as Object; return value == null || ((object)o != null && !o); }
	}
}
