using UnityEngine;

namespace ValviNia.Rooms
{
	/// <summary>
	/// The Main scene's holder of the rooms.
	/// </summary>
	public class RoomView : MonoBehaviour
	{
	}
}
