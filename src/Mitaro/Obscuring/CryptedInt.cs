using System;
using Newtonsoft.Json;

namespace Mitaro.Obscuring
{
	/// <summary>
	/// An int kept XOR-ed with a random key of its own, so the plain number is not found by a
	/// memory search. It converts to and from int implicitly, and JSON holds the plain number.
	/// </summary>
	[JsonConverter(typeof(CryptedIntConverter))]
	public struct CryptedInt : IEquatable<CryptedInt>
	{
		private static readonly Random Keys = new Random();

		private readonly int _key;
		private readonly int _crypted;

		private CryptedInt(int value)
		{
			_key = Keys.Next();
			_crypted = value ^ _key;
		}

		/// <summary>
		/// default(CryptedInt) has a zero key, so it reads as 0.
		/// </summary>
		private int Value => _crypted ^ _key;

		public static implicit operator CryptedInt(int value) => new CryptedInt(value);

		public static implicit operator int(CryptedInt value) => value.Value;

		/// <summary>
		/// The result gets a new key.
		/// </summary>
		public static CryptedInt operator ++(CryptedInt value) => value.Value + 1;

		public static bool operator ==(CryptedInt a, CryptedInt b) => a.Value == b.Value;

		public static bool operator !=(CryptedInt a, CryptedInt b) => a.Value != b.Value;

		public static bool operator <(CryptedInt a, CryptedInt b) => a.Value < b.Value;

		public static bool operator >(CryptedInt a, CryptedInt b) => a.Value > b.Value;

		public static bool operator <=(CryptedInt a, CryptedInt b) => a.Value <= b.Value;

		public static bool operator >=(CryptedInt a, CryptedInt b) => a.Value >= b.Value;

		/// <summary>
		/// Equal numbers are equal whatever their keys, so a change check sees only real changes.
		/// </summary>
		public bool Equals(CryptedInt other) => Value == other.Value;

		public override bool Equals(object obj) => obj is CryptedInt other && Equals(other);

		public override int GetHashCode() => Value.GetHashCode();

		public override string ToString() => Value.ToString();
	}

	/// <summary>
	/// Writes a CryptedInt as its plain number and reads it back under a new key.
	/// </summary>
	public class CryptedIntConverter : JsonConverter<CryptedInt>
	{
		public override void WriteJson(JsonWriter writer, CryptedInt value, JsonSerializer serializer)
		{
			writer.WriteValue((int) value);
		}

		public override CryptedInt ReadJson(JsonReader reader, Type objectType, CryptedInt existingValue, bool hasExistingValue, JsonSerializer serializer)
		{
			return Convert.ToInt32(reader.Value);
		}
	}
}
