using System;
using System.Text;

namespace Mitaro.Obscuring
{
	/// <summary>
	/// Base64 of the text's UTF-8 bytes XOR-ed with the salt's bytes (the salt repeats along the
	/// text). Decrypt with the same salt gives the text back.
	/// </summary>
	public static class B64X
	{
		public static string Encrypt(string text, string salt)
		{
			return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text), salt));
		}

		public static string Decrypt(string text, string salt)
		{
			return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(text), salt));
		}

		private static byte[] Xor(byte[] data, string salt)
		{
			var key = Encoding.UTF8.GetBytes(salt);
			// An empty salt leaves the bytes as they are.
			if (key.Length == 0)
			{
				return data;
			}
			for (var i = 0; i < data.Length; i++)
			{
				data[i] ^= key[i % key.Length];
			}
			return data;
		}
	}
}
