// Stand-in for libraries the scripts import but never call (DOTween, the Outline Effect, a progress-bar asset, a cross-promo SDK): a namespace exists for `using` only when it holds a type, so each holds one placeholder.
namespace DG.Tweening {
	// Placeholder: nothing of DOTween is used.
	internal static class Placeholder {
	}
}

namespace cakeslice {
	// Placeholder: nothing of the Outline Effect is used.
	internal static class Placeholder {
	}
}

namespace ProgressBar.Examples {
	// Placeholder: nothing of the progress-bar asset is used.
	internal static class Placeholder {
	}
}

namespace NativeSDKCrosspromoUnity {
	// Placeholder: nothing of the cross-promo SDK is used.
	internal static class Placeholder {
	}
}
