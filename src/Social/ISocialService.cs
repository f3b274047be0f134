/*
 * Declares a social service with callback-based initialization and login, a logged-in flag and a
 * profile.
 */
using System;

namespace ValviNia.Social
{
	public interface ISocialService
	{
		bool Logined { get; }
		SocialProfile Profile { get; }
		void Initialize(Action callback);
		void Login(Action<bool> callback);
	}
}
