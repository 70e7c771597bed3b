/*
 * Mirrors Android's Activity result codes with the same integers.
 */
using UnityEngine;

public enum AdroidActivityResultCodes{
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1
}
