/*
 * Component holding on-screen text messages. Draw either returns the given Message or wraps a
 * string in a new one, and Message.DestroyAfter forwards to the private static StopInternal, which
 * the nested class can reach.
 */
using System.Collections.Generic;
using Redist.Core;
using UnityEngine;

namespace ValviNia.Tools
{
	public class GuiDrawer : MonoBehaviour
	{
		public class Message
		{
			public string Text;

			public Message(string text)
			{
				Text = text;
			}

			public void DestroyAfter(float seconds)
			{
				StopInternal(this, seconds);
			}
		}

		private static List<Message> _messages = new List<Message>();

		private float _width;
		private float _height;
		private GUIStyle _style;

		public static Message Draw(Message message)
		{
			return message;
		}

		public static Message Draw(string text)
		{
			return new Message(text);
		}

		private static void StopInternal(Message message, float seconds)
		{
		}

		private static void StopDrawing(Message message)
		{
		}

		private void Awake()
		{
			_width = Screen.width;
			// Text height is 2% of screen height, for example 21.6 on a 1080-pixel screen before
			// ToInt, and it is used as the font size.
			_height = Screen.height * 2 / 100f;

			_style = new GUIStyle
			{
				alignment = TextAnchor.UpperLeft,
				fontSize = _height.ToInt()
			};
		}

		private void OnGUI()
		{
		}
	}
}
