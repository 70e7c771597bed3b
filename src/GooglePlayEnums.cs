/// <summary>
/// Explicit and contiguous from 0 to 6; STATUS_NOT_INVITED_YET is the zero default.
/// </summary>
public enum GP_RTM_ParticipantStatus {
	STATUS_NOT_INVITED_YET = 0,
	STATUS_INVITED = 1,
	STATUS_JOINED = 2,
	STATUS_DECLINED = 3,
	STATUS_LEFT = 4,
	STATUS_FINISHED = 5,
	STATUS_UNRESPONSIVE = 6
}

/// <summary>
/// Current Room status. Used Only in RTM Maches.
/// </summary>
public enum GP_RTM_RoomStatus {
	/// <summary>
	/// Returned when no room variant was passed.
	/// </summary>
	ROOM_VARIANT_DEFAULT = -1,
	/// <summary>
	/// ROOM_VARIANT_DEFAULT is -1, so an unset field holds 0 and reads as ROOM_STATUS_INVITING.
	/// </summary>
	ROOM_STATUS_INVITING = 0,
	ROOM_STATUS_AUTO_MATCHING = 1,
	ROOM_STATUS_CONNECTING = 2,
	/// <summary>
	/// Active room.
	/// </summary>
	ROOM_STATUS_ACTIVE = 3
}


/// <summary>
/// Current Match status. Used Only in TBM Maches.
/// </summary>
public enum GP_TBM_MatchStatus
{
	MATCH_STATUS_AUTO_MATCHING = 0,
	MATCH_STATUS_ACTIVE = 1,
	MATCH_STATUS_COMPLETE = 2,
	MATCH_STATUS_EXPIRED = 3,
	MATCH_STATUS_CANCELED = 4
}

/// <summary>
/// Represents a current match turn status
/// </summary>
public enum GP_TBM_MatchTurnStatus {
	MATCH_TURN_STATUS_INVITED = 0,
	MATCH_TURN_STATUS_MY_TURN = 1,
	MATCH_TURN_STATUS_THEIR_TURN = 2,
	MATCH_TURN_STATUS_COMPLETE = 3
}


/// <summary>
/// Tbm list sort order.
/// </summary>
public enum GP_TBM_MatchesSortOrder
{
	SORT_ORDER_MOST_RECENT_FIRST = 0,
	SORT_ORDER_SOCIAL_AGGREGATION = 1
}

/// <summary>
/// Result of a participant in a TBM match.
/// </summary>
public enum GP_TBM_ParticipantResult
{
	/// <summary>
	/// MATCH_RESULT_UNINITIALIZED is -1 and MATCH_RESULT_WIN is 0, so an unassigned field reads as
	/// a win.
	/// </summary>
	MATCH_RESULT_UNINITIALIZED = -1,
	MATCH_RESULT_WIN = 0,
	MATCH_RESULT_LOSS = 1,
	MATCH_RESULT_TIE = 2,
	MATCH_RESULT_NONE = 3,
	MATCH_RESULT_DISCONNECT = 4,
	MATCH_RESULT_DISAGREED = 5
}

/// <summary>
/// Type of the request. Available only for real time matches. 
/// </summary>
public enum GP_InvitationType
{
	/// <summary>
	/// Real time mathces type, used to accept invitations to RTM.
	/// </summary>
	INVITATION_TYPE_REAL_TIME =  0,
	/// <summary>
	/// Turn Based mathces type, used to accept invitations to TBM.
	/// </summary>
	INVITATION_TYPE_TURN_BASED = 1
}

public enum GP_GamesActivityResultCodes
{
	/// <summary>
	/// RESULT_OK is -1 and RESULT_CANCELED is 0, so a zero or unset code reads as cancelled.
	/// </summary>
	RESULT_OK =  -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
	/// <summary>
	/// Failure codes run on from 10001 to 10008.
	/// </summary>
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED = 10002,
	RESULT_LICENSE_FAILED = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008
};



public enum GP_AppStateStatusCodes
{
	/// <summary>
	/// STATUS_OK to STATUS_DEVELOPER_ERROR take 0 to 7 implicitly, so inserting a member among them
	/// renumbers the rest.
	/// </summary>
	STATUS_OK,
	STATUS_INTERNAL_ERROR,
	STATUS_CLIENT_RECONNECT_REQUIRED,
	STATUS_NETWORK_ERROR_STALE_DATA,
	STATUS_NETWORK_ERROR_NO_DATA,
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED,
	STATUS_NETWORK_ERROR_OPERATION_FAILED,
	STATUS_DEVELOPER_ERROR,
	STATUS_INTERRUPTED = 14,
	STATUS_TIMEOUT = 15,
	/// <summary>
	/// The write and key codes start at 2000, apart from the general codes.
	/// </summary>
	STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
	STATUS_WRITE_SIZE_EXCEEDED = 2001,
	STATUS_STATE_KEY_NOT_FOUND = 2002,
	STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
};


/// <summary>
/// How to sort quests.
/// </summary>
public enum GP_QuestSortOrder
{
	/// <summary>
	/// The one with most recent update goes first.
	/// </summary>
	SORT_ORDER_RECENTLY_UPDATED_FIRST,
	/// <summary>
	/// The one which is going to end soon goes first.
	/// </summary>
	SORT_ORDER_ENDING_SOON_FIRST
}





public enum GP_QuestState
{
	/// <summary>
	/// Starts at 1, so the implicit members run up to STATE_FAILED at 6, and zero names no state.
	/// </summary>
	STATE_UPCOMING = 1,
	STATE_OPEN,
	STATE_ACCEPTED,
	STATE_COMPLETED,
	STATE_EXPIRED,
	STATE_FAILED
};
