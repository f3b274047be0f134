/*
 * Builds support e-mails and opens them through a mailto URL. The constructor stores the popup and
 * config in static fields, so the static CreateRate and CreateReport work only after one instance
 * has been built. Each first checks reachability and shows a localized no-connection popup when
 * offline. It then assembles a body of device id, version and model, followed by a localized
 * prompt, and hands it to Send. CreateRate picks the id by runtime platform, while CreateReport
 * picks it by configured platform through GetId.
 */
using ValviNia.Configurations;
using ValviNia.Languages;
using ValviNia.Social;
using ValviNia.UI.Windows;
using UnityEngine;

namespace ValviNia.Support
{
	public class Mail
	{
		private static Popup _popup;
		private static Config _config;

		public Mail(Popup popup, Config config)
		{
			_config = config;

			_popup = popup;
		}

		public static string Address
		{
			get
			{
				// The address depends on the runtime platform, with a fallback for every other
				// platform.
				switch (Application.platform)
				{
					case RuntimePlatform.Android:
						return "android.support@studio.example";

					case RuntimePlatform.IPhonePlayer:
						return "apple.support@studio.example";

					default:
						return "gameroom.support@studio.example";
				}
			}
		}

		public static void CreateRate()
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_popup.SetText(Localization.GetText(LocalizationItem.MessageNoConnection))
					.Show();

				return;
			}

			if (string.IsNullOrEmpty(Address))
			{
				Debug.LogError("support email not supported on this platform!");

				return;
			}

			var id = Application.platform == RuntimePlatform.Android
				? DeviceInfo.AndroidId
				: SystemInfo.deviceUniqueIdentifier;
			// For example, BundleVersion 1.2 and code 34 give 1.2-34.
			var version = string.Format("{0}-{1}", _config.BundleVersion, _config.BundleVersionCode);

			var body = string.Format("Id: {0}\nVersion: {1}\nDevice: {2}\n", id, version, SystemInfo.deviceModel);
			body += "\n" + Localization.GetText(LocalizationItem.EmailRate) + ": ";

			Send(Address, Localization.GetText(LocalizationItem.EmailRateHeader), body);
		}

		public static void CreateReport()
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_popup.SetText(Localization.GetText(LocalizationItem.MessageNoConnection))
					.Show();

				return;
			}

			if (string.IsNullOrEmpty(Address))
			{
				Debug.LogError("support email not supported on this platform!");

				return;
			}

			var id = GetId();
			var version = string.Format("{0}-{1}", _config.BundleVersion, _config.BundleVersionCode);

			var body = string.Format("Id: {0}\nVersion: {1}\nDevice: {2}\n", id, version, SystemInfo.deviceModel);
			body += "\n" + Localization.GetText(LocalizationItem.EmailReport) + ": ";

			Send(Address, Localization.GetText(LocalizationItem.EmailReportHeader), body);
		}

		private static void Send(string email, string subject, string body)
		{
			// EscapeURL turns spaces into '+', which mail clients read literally in a mailto URL,
			// so they become %20. For example, 'Bug report' ends up as 'Bug%20report', while a
			// literal plus is already escaped to %2B and stays untouched.
			subject = WWW.EscapeURL(subject).Replace("+", "%20");
			body = WWW.EscapeURL(body).Replace("+", "%20");
			Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
		}

		private static string GetId()
		{
			switch (_config.SelectedPlatform)
			{
				case Config.Platform.Android:
					// The Android id is also used when running in the editor.
					return Application.platform == RuntimePlatform.Android || Application.isEditor
						? DeviceInfo.AndroidId
						: SystemInfo.deviceUniqueIdentifier;

				case Config.Platform.IOS:
				case Config.Platform.GameRoomFree:
				case Config.Platform.GameRoomPaid:
					return SocialPlatform.Profile.Id;

				default:
					// Any other configured platform throws.
					throw new System.ArgumentOutOfRangeException();
			}
		}
	}
}
