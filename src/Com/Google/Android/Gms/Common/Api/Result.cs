namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Defines methods on Google Play services provide access to the result of an API call and the associated status. For example, the PendingResult.await() and the ResultCallback.onResult(R) callback return a result object that implements this interface.
    /// </summary>
	public interface Result
	{
        /// <summary>
        /// Returns the status for this API call. This method never returns <c>null</c>.
        /// </summary>
        /// <returns>The Status for this API call.</returns>
		Status getStatus ();
	}
}
