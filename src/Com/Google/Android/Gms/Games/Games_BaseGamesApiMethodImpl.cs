/*
 * Wraps the Java class named in CLASS_NAME as a managed object, either around an existing native
 * reference or by creating a new Java instance from a GoogleApiClient.
 */
#pragma warning disable 109
using System;

namespace Com.Google.Android.Gms.Games {
    public class Games_BaseGamesApiMethodImpl<R> : global::Google.Developers.JavaObjWrapper where R : Com.Google.Android.Gms.Common.Api.Result {
        private const string CLASS_NAME = "com/google/android/gms/games/Games$BaseGamesApiMethodImpl";
        public Games_BaseGamesApiMethodImpl(IntPtr ptr) : base(ptr) {
        }
        /// <summary>
        /// The client is passed to the Java constructor as its only argument.
        /// </summary>
        public Games_BaseGamesApiMethodImpl(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1) {
            CreateInstance(CLASS_NAME, new object[]{arg_GoogleApiClient_1});
        }

    }
}
#pragma warning restore 109
