/*
 * Holds five string constants used as achievement identifiers, in a static class that cannot be
 * instantiated.
 */
using UnityEngine;

namespace Scripts 
{
	public static class GPG 
	{
		/// <summary>
		/// As const fields, these values are compiled into each caller, so changing one requires
		/// rebuilding callers.
		/// </summary>
		public const string achievement_snakeandaldder1 = "ACHIEVEMENT_ID_1";
		public const string achievement_snakeandaldder2 = "ACHIEVEMENT_ID_2";
		public const string achievement_snakeandaldder3 = "ACHIEVEMENT_ID_3";
		public const string achievement_snakeandaldder4 = "ACHIEVEMENT_ID_4";
		public const string achievement_snakeandaldder5 = "ACHIEVEMENT_ID_5";
	}
}
