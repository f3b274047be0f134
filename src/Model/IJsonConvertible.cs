/*
 * Declares the single method by which an object builds its own JSON value.
 */
using ValviNia.Model.Legacy.JSON;

namespace ValviNia.Model
{
	public interface IJsonConvertible
	{
		JSON ToJson();
	}
}
