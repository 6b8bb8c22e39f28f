using UnityEngine;

public class NativeReviewRequest
{
    public static void RequestReview()
    {
#if UNITY_IOS && !UNITY_EDITOR
					UnityEngine.iOS.Device.RequestStoreReview();
#elif UNITY_ANDROID && !UNITY_EDITOR
        var reviewManager = new Google.Play.Review.ReviewManager();
        var requestFlowOperation = reviewManager.RequestReviewFlow();
        requestFlowOperation.Completed += (requestFlowOperation) => {
            var playReviewInfo = requestFlowOperation.GetResult();
            var launchFlowOperation = reviewManager.LaunchReviewFlow(playReviewInfo);
            launchFlowOperation.Completed += (launchFlowOperation) => {
                playReviewInfo = null;
            };
        };
#endif
    }
}
