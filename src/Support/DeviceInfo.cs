/*
 * Initializes the device id bridge on construction and caches the Android id in a static field,
 * which is empty if the Java call failed.
 */
namespace ValviNia.Support
{
	public class DeviceInfo
	{
		public static string AndroidId;
		private readonly DeviceIdBridge _idBridge;

		public DeviceInfo(DeviceIdBridge idBridge)
		{
			_idBridge = idBridge;

			this.Initialize();
		}

		private void Initialize()
		{
			_idBridge.Initialize();

			AndroidId = _idBridge.GetAndroidID();
		}
	}
}
