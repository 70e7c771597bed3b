/// <summary>
/// Logging level reported by the library.
/// </summary>
public enum GPLogLevel
{
	/// <summary>
	/// Implicit values in declaration order, from VERBOSE at 0 to ERROR at 3.
	/// </summary>
	VERBOSE,
	INFO,
	WARNING,
	ERROR,

}

/// <summary>
/// Network type.
/// </summary>
public enum GP_RTM_MessageType
{
	/// <summary>
	/// Reliable is 0 and Unreliable is 1, the same numbering as RELIABLE and UNRELIABLE in
	/// GP_RTM_PackageType.
	/// </summary>
	Reliable, Unreliable
}

/// <summary>
/// Package type of real time packges.
/// </summary>
public enum GP_RTM_PackageType
{
	/// <summary>
	/// Reliables realtime messages are guaranteed to be delivered. 
	/// </summary>
	RELIABLE,
	/// <summary>
	/// Unreliables realtime messages are faster than reliable, but messages can be lost. 
	/// </summary>
	UNRELIABLE,
}


/// <summary>
/// Represents a collections type.
/// </summary>
public enum GPCollectionType
{
	/// <summary>
	/// Globals collections will return all leaderboard scores.
	/// </summary>
	GLOBAL,
	/// <summary>
	///  Friends collections will only return friends scores.
	/// </summary>
	FRIENDS
}

/// <summary>
/// Represents a leapderboards time span.
/// </summary>
public enum GPBoardTimeSpan
{
	/// <summary>
	/// Will return scores from a week priod. 
	/// </summary>
	WEEK = 1,
	/// <summary>
	/// Will return scores from today. 
	/// </summary>
	TODAY = 0,
	/// <summary>
	/// Will return scores from all time.
	/// </summary>
	ALL_TIME = 2,
}

/// <summary>
/// Represents an auchievemnt type.
/// </summary>
public enum GPAchievementType
{
	/// <summary>
	/// Values are explicit, so reordering the members keeps their numbers.
	/// </summary>
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1
}

/// <summary>
///  Represents an achievements state.
/// </summary>
public enum GPAchievementState
{
	/// <summary>
	/// STATE_UNLOCKED is 0, so an unset field reads as unlocked rather than hidden.
	/// </summary>
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2
}


/// <summary>
/// Represents a connection state.
/// </summary>
public enum GPConnectionState {
	/// <summary>
	/// Plugin wasnt configured before use.
	/// </summary>
	STATE_UNCONFIGURED = 0,
	/// <summary>
	/// Plugin is disconnected from the platfrom attempt to login first. 
	/// </summary>
	STATE_DISCONNECTED = 1,
	/// <summary>
	/// Plugin has sucecssufly connected to the platfrom.
	/// </summary>
	STATE_CONNECTED = 3,
	/// <summary>
	/// Client is atempting to connect to gpgs.
	/// </summary>
	STATE_CONNECTING = 2
}


/// <summary>
/// No member is 0, so default(GPGameRequestType) names no request type.
/// </summary>
public enum GPGameRequestType {
	/// <summary>
	/// Alias for gift request.
	/// </summary>
	TYPE_GIFT = 1,
	/// <summary>
	/// Alias for wish request.
	/// </summary>
	TYPE_WISH = 2
}

/// <summary>
/// Google play gender gender types
/// </summary>
public enum GoogleGender {
	/// <summary>
	/// Unknown is 0, so an unset gender reads as Unknown.
	/// </summary>
	Unknown = 0,
	Male = 1,
	Female = 2
}
