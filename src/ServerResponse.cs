/*
 * States of a server request, from none and pending to success, no session or error.
 */
using UnityEngine;

public enum ServerResponse {
	NONE,
	PENDING,
	SUCCESS,
	NO_SESSION,
	ERROR
}
