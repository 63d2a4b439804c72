namespace FlurryAnalytics {
	/// <summary>
	/// Only Recorded reports success. The other members say why an event was not recorded or was
	/// delayed.
	/// </summary>
	public enum EventRecordStatus
	{
		Failed,
		Recorded,
		UniqueCountExceeded,
		ParamsCountExceeded,
		LogCountExceeded,
		LoggingDelayed
	}

	public enum LogLevel
	{
		None,
		CriticalOnly,
		Debug,
		All
	}

	public enum UserGender
	{
		/// <summary>
		/// NONE represents the value by which user gender is
		/// removed.
		/// </summary>
		None,

		/// <summary>
		/// MALE represents value for male users.
		/// </summary>
		Male,

		/// <summary>
		/// FEMALE represents value for female users.
		/// </summary>
		Female
	}
}
