/*
 * Holds a player's social identity and moves it to and from JSON using the same four keys in both
 * directions, so output from ToJson can be read back with Read. FromFacebook simply creates a new
 * profile and calls Read.
 */
using ValviNia.Model;
using ValviNia.Model.Legacy.JSON;

namespace ValviNia.Social
{
	public class SocialProfile : IJsonConvertible
	{
		public string Id;
		public string Name;
		public string FirstName;
		public string LastName;

		public static SocialProfile FromFacebook(JSON json)
		{
			var profile = new SocialProfile();
			profile.Read(json);

			return profile;
		}

		public void Read(JSON json)
		{
			Id = json.ToString("id");

			Name = json.ToString("name");

			FirstName = json.ToString("first_name");

			LastName = json.ToString("last_name");
		}

		public JSON ToJson()
		{
			return new JSON
			{
				{"id", Id},
				{"name", Name},
				{"first_name", FirstName},
				{"last_name", LastName}
			};
		}
	}
}
