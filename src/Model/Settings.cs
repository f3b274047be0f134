using ValviNia.Languages;

namespace ValviNia.Model
{
	public class Settings : Observable
	{
		public bool Sound { get; set; } = true;

		public bool Music { get; set; } = true;

		/// <summary>
		/// None until one is picked, so the first start takes the device language.
		/// </summary>
		public Language Language { get; set; } = Language.None;
	}
}
