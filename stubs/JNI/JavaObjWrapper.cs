// Stand-in for the Play Games plugin's JNI wrappers: no Java VM runs here, so a wrapper holds nothing.
using System;

namespace Google.Developers {
	public class JavaObjWrapper {
		public JavaObjWrapper () {
		}

		// Wraps a Java object the VM already holds.
		public JavaObjWrapper (IntPtr rawObject) {
		}

		// Would build a new Java object of the class (slash-separated JNI name) with these constructor arguments.
		public void CreateInstance (string clazzName, object[] args) {
		}
	}
}

namespace Com.Google.Android.Gms.Common.Api {
	using global::Google.Developers;

	// What a Play services call answers with.
	public interface Result {
	}

	public class GoogleApiClient : JavaObjWrapper {
	}
}
