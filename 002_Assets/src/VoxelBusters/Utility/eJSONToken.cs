/*
 * Names the kinds of JSON token, with extra WHITE_SPACE and NONE members.
 */
using UnityEngine;

namespace VoxelBusters.Utility
{
	#region ENUMS

	public enum eJSONToken{ CURLY_OPEN, CURLY_CLOSE, SQUARED_OPEN, SQUARED_CLOSE, COLON, COMMA, STRING, NUMBER, WHITE_SPACE, TRUE, FALSE, NULL, NONE }

	#endregion
}
