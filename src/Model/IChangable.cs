using System;

namespace ValviNia.Model
{
	/// <summary>
	/// Something whose amount a view shows; OnChange tells the view to read it again.
	/// </summary>
	public interface IChangable
	{
		event Action OnChange;
	}
}
