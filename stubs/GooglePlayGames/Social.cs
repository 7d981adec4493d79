// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: the front of the active sign-in and leaderboard platform.
using System;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore (long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine {
	using UnityEngine.SocialPlatforms;

	// The platform is the one last activated (PlayGamesPlatform.Activate).
	public static class Social {
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser => Active.localUser;

		public static void ReportScore (long score, string board, Action<bool> callback) {
			Active.ReportScore (score, board, callback);
		}
	}
}
