namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// An interface to be implemented for receiving call backs when an common.api.PendingResult has been made ready.
    /// </summary>
	public interface ResultCallback<R> where R : Result
	{
        /// <summary>
        /// Called when a common.api.PendingResult has become ready.
        /// </summary>
        /// <param name="arg_Result_1">The result from the common.api.PendingResult.</param>
		void onResult (R arg_Result_1);
	}
}
