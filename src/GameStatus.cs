/*
 * Holds the current game status as one static property shared across classes.
 */
using UnityEngine;

public static class GameStatus
{
	public static GameStatusArgs Status { get; set; }
}
