namespace ValviNia.Model
{
	public class AchievementsData : Observable
	{
		/// <summary>
		/// The achievements' own JSON; empty until AchievementsManager first writes it.
		/// </summary>
		public string Serialized { get; set; } = string.Empty;
	}
}
