/*
 * Holds static game-wide choices of mode, level and vehicle.
 */
using UnityEngine;

public static class GameManager {

	public enum GameMode { Anderson, Johnson }

	public static int Mode;

	public static int Level = 3;

	public static int Vehicle = 3;
}
