// Stand-in for the store's in-app review service (Google.Play.Review), with no network: the request
// answers at once with a review info, and launching the flow prints that the review dialog was shown.
using System;

namespace Google.Play.Review
{
	public class ReviewInfo { }

	public class ReviewOperation<T>
	{
		T result;

		internal ReviewOperation (T result) { this.result = result; }

		// The operation is done when it is handed out, so each handler is called as it is added.
		public event Action<ReviewOperation<T>> Completed { add { value (this); } remove { } }

		public T GetResult () { return result; }
	}

	public class ReviewManager
	{
		public ReviewOperation<ReviewInfo> RequestReviewFlow () { return new ReviewOperation<ReviewInfo> (new ReviewInfo ()); }

		public ReviewOperation<ReviewInfo> LaunchReviewFlow (ReviewInfo info)
		{
			Console.WriteLine ("Review dialog shown");
			return new ReviewOperation<ReviewInfo> (info);
		}
	}
}
