namespace ValviNia.Game.Items.Model
{
	[System.Serializable]
	public struct Coords
	{
		public int I;
		public int J;

		public Coords(int i, int j)
		{
			I = i;
			J = j;
		}
	
		public override string ToString()
		{
			return $"({I};{J})";
		}

		/// <summary>
		/// Equals and GetHashCode are not overridden, so collections and Equals use default struct
		/// equality, not these operators.
		/// </summary>
		public static bool operator ==(Coords coords1, Coords coords2)
		{
			return coords1.I == coords2.I && coords1.J == coords2.J;
		}

		public static bool operator !=(Coords coords1, Coords coords2)
		{
			return coords1.I != coords2.I || coords1.J != coords2.J;
		}
	}
}
