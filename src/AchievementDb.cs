/*
 * Declares an empty class with no fields, methods or behavior.
 */
using UnityEngine;

public class AchievementDb {
	
}
