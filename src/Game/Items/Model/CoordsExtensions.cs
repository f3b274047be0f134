/*
 * Maps grid coordinates to local positions and tests whether two cells are edge neighbours.
 */
using System;
using UnityEngine;

namespace ValviNia.Game.Items.Model
{
	public static class CoordsExtensions
	{
		public static Vector3 GetLocalPosition(this Coords coords)
		{
			return new Vector3(coords.I * Constants.CELL_SIZE, coords.J * -Constants.CELL_SIZE);
		}

		public static bool IsNearby(this Coords coords, Coords other)
		{
			return IsNearby(coords, other.I, other.J);
		}

		public static bool IsNearby(this Coords coords, int i, int j)
		{
			// Only the four edge neighbours count; diagonal cells and the same cell return false.
			return (coords.I == i && Math.Abs(coords.J - j) == 1) || (coords.J == j && Math.Abs(coords.I - i) == 1);
		}
	}
}
