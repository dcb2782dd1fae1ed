/*
 * Value enums for the Android native plugin's camera, dialog, ad, Play Games and quest calls.
 * Members without explicit numbers count up from 0 in declaration order.
 */
using UnityEngine;

public enum AN_CameraCaptureType {
	Thumbnail,
	FullSizePhoto
}

/// <summary>
/// RESULT_OK -1, RESULT_CANCELED 0 and RESULT_FIRST_USER 1 equal Android's Activity result codes,
/// so a raw int result casts straight to a member.
/// </summary>
public enum AdroidActivityResultCodes {
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1
}

public enum AndroidDialogResult {
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}

/// <summary>
/// Zero-based: JANUARY is 0 and DECEMBER is 11.
/// </summary>
public enum AndroidMonth {
	JANUARY,
	FEBRUARY,
	MARCH,
	APRIL,
	MAY,
	JUNE,
	JULY,
	AUGUST,
	SEPTEMBER,
	OCTOBER,
	NOVEMBER,
	DECEMBER
}

/// <summary>
/// Starts at 1, so default(GADBannerSize) is 0 and names no member; GPGameRequestType,
/// GP_QuestState and GP_QuestsSelect behave the same way.
/// </summary>
public enum GADBannerSize {
	BANNER = 1,
	SMART_BANNER = 2,
	FULL_BANNER = 3,
	LEADERBOARD = 4,
	MEDIUM_RECTANGLE = 5
}

public enum GADInAppResolution {
	RESOLUTION_SUCCESS,
	RESOLUTION_FAILURE,
	RESOLUTION_INVALID_PRODUCT,
	RESOLUTION_CANCELLED
}

public enum GPAchievementState {
	STATE_UNLOCKED,
	STATE_REVEALED,
	STATE_HIDDEN
}

public enum GPAchievementType {
	TYPE_STANDARD,
	TYPE_INCREMENTAL
}

/// <summary>
/// Declared in reverse order, but only the values matter: TODAY is 0 and therefore the default, and
/// ALL_TIME is 2.
/// </summary>
public enum GPBoardTimeSpan {
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}

public enum GPCollectionType {
	GLOBAL,
	FRIENDS
}

public enum GPConnectionState {
	STATE_UNCONFIGURED,
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}

public enum GPGameRequestType {
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}

public enum GPLogLevel {
	VERBOSE,
	INFO,
	WARNING,
	ERROR
}

/// <summary>
/// The numbers are sparse (8 to 13 and 16 to 1999 are unused), so casting an int outside the listed
/// codes gives an unnamed value rather than an error.
/// </summary>
public enum GP_AppStateStatusCodes {
	STATUS_OK = 0,
	STATUS_INTERNAL_ERROR = 1,
	STATUS_CLIENT_RECONNECT_REQUIRED = 2,
	STATUS_NETWORK_ERROR_STALE_DATA = 3,
	STATUS_NETWORK_ERROR_NO_DATA = 4,
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,
	STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,
	STATUS_DEVELOPER_ERROR = 7,
	STATUS_INTERRUPTED = 14,
	STATUS_TIMEOUT = 15,
	STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
	STATUS_WRITE_SIZE_EXCEEDED = 2001,
	STATUS_STATE_KEY_NOT_FOUND = 2002,
	STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
}

/// <summary>
/// Shares -1, 0 and 1 with AdroidActivityResultCodes and adds codes from 10001 upward.
/// </summary>
public enum GP_GamesActivityResultCodes {
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED = 10002,
	RESULT_LICENSE_FAILED = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008
}

public enum GP_QuestSortOrder {
	SORT_ORDER_RECENTLY_UPDATED_FIRST,
	SORT_ORDER_ENDING_SOON_FIRST
}

public enum GP_QuestState {
	STATE_UPCOMING = 1,
	STATE_OPEN = 2,
	STATE_ACCEPTED = 3,
	STATE_COMPLETED = 4,
	STATE_EXPIRED = 5,
	STATE_FAILED = 6
}

public enum GP_QuestsSelect {
	SELECT_UPCOMING = 1,
	SELECT_OPEN = 2,
	SELECT_ACCEPTED = 3,
	SELECT_COMPLETED = 4,
	SELECT_EXPIRED = 5,
	SELECT_FAILED = 6,
	SELECT_COMPLETED_UNCLAIMED = 101,
	SELECT_ENDING_SOON = 102
}

public enum GP_RTM_MessageType {
	Reliable,
	Unreliable
}
