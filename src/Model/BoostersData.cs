using System.Linq;

namespace ValviNia.Model
{
	public class BoostersData : Observable
	{
		public Boosters.Data Pin { get; } = new Boosters.Data();
		public Boosters.Data Blender { get; } = new Boosters.Data();
		public Boosters.Data Turner { get; } = new Boosters.Data();

		public int TotalBoostersUsed { get; set; }

		/// <summary>
		/// The boosters are compared by reference only, so each is asked as well.
		/// </summary>
		public new bool AnythingChanged()
		{
			return new[]
			{
				base.AnythingChanged(),
				Pin.AnythingChanged(),
				Blender.AnythingChanged(),
				Turner.AnythingChanged()
			}.Any(changed => changed);
		}
	}
}
