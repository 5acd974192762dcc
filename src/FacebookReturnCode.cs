/*
 * Result codes for a social SDK call: success, unknown error, missing JavaScript SDK, no session
 * or cancelled request.
 */
using UnityEngine;

public enum FacebookReturnCode {
	SUCCESS,
	UNKNOWN_ERROR,
	JAVASCRIPT_SDK_NOT_FOUND,
	NO_SESSION,
	REQUEST_CANCELLED
}
