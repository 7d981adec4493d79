// Stand-in for the Play Games plugin's JNI wrappers: no Java VM runs here, so a wrapper only records the Java object it stands for.
using System;

namespace Google.Developers {
	public class JavaObjWrapper {
		internal IntPtr rawObject;
		internal string className;
		internal object[] arguments;

		public JavaObjWrapper () {
		}

		// Wraps a Java object the VM already holds.
		public JavaObjWrapper (IntPtr rawObject) {
			this.rawObject = rawObject;
		}

		// Would build a new Java object of the class (slash-separated JNI name) with these constructor arguments.
		public void CreateInstance (string clazzName, object[] args) {
			className = clazzName;
			arguments = args;
		}
	}
}

namespace Com.Google.Android.Gms.Common.Api {
	using global::Google.Developers;

	// What a Play services call answers with.
	public interface Result {
	}

	public class GoogleApiClient : JavaObjWrapper {
		public GoogleApiClient (IntPtr rawObject) : base (rawObject) {
		}
	}
}
