namespace ValviNia.Ambient
{
	/// <summary>
	/// Granny poses; MenuGranny.Play takes the value as its delay in seconds.
	/// </summary>
	public enum Pose
	{
		Surprised
	}
}
