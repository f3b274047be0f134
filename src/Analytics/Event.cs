/*
 * Flat analytics event record whose public fields start as empty strings and zeros. ToJson writes
 * every field, plus an app key taken from Events.App, under snake_case names, and ToString adds a
 * short heading for logs. CustomFactory builds events through the container and passes each one to
 * Filler.FillGeneric before returning it; Factory is the plain Zenject factory.
 */
namespace ValviNia.Analytics
{
	using System;
	using ValviNia.Model.Legacy.JSON;
	using Configurations;
	using Model;
	using UI;
	using UnityEngine;
	using Zenject;

	public class Event
	{
		public string Version = string.Empty;
		public string Locale = string.Empty;
		public string AndroidID = string.Empty;
		public string ID = string.Empty;
		public string Name = string.Empty;
		public string Category = string.Empty;
		public string Label = string.Empty;
		public string Text1 = string.Empty;
		public string Text2 = string.Empty;
		public string Text3 = string.Empty;
		public string Screen = string.Empty;
		public string LocationMode = string.Empty;
		public double InstallTime;

		public int EventValue;
		public int BalanceCoin;
		public int BalanceItem;
		public int BalanceAttempts;
		public int Level;
		public int MaxLevel;
		public long LocationStarTotal;
		public int GameCount;
		public int EventCount;
		public int CoinOperations;
		public int ItemOperations;
		public int Value2;
		public int Value3;
		public int Value4;
		public int Value5;
		public int Value6;
		
		/// <summary>
		/// Some keys differ from the field names: Name goes out as event, Category as
		/// event_category and ID as event_id.
		/// </summary>
		public string ToJson()
		{
			var json = new JSON();
			json["app"] = Events.App;
			json["app_version"] = Version;
			json["app_locale"] = Locale;
			json["android_id"] = AndroidID;
			json["event_id"] = ID;
			json["balance_coin"] = BalanceCoin;
			json["balance_item"] = BalanceItem;
			json["balance_attempts"] = BalanceAttempts;
			json["level"] = Level;
			json["max_level"] = MaxLevel;
			json["location_star_total"] = LocationStarTotal;
			json["location_mode"] = LocationMode;
			json["game_count"] = GameCount;
			json["event_count"] = EventCount;
			json["event"] = Name;
			json["event_category"] = Category;
			json["event_label"] = Label;
			json["event_value"] = EventValue;
			json["value2"] = Value2;
			json["value3"] = Value3;
			json["value4"] = Value4;
			json["value5"] = Value5;
			json["value6"] = Value6;
			json["text1"] = Text1;
			json["text2"] = Text2;
			json["text3"] = Text3;
			json["coin_operations"] = CoinOperations;
			json["item_operations"] = ItemOperations;
			json["screen"] = Screen;
			json["install_time"] = InstallTime;

			return json.Serialized;
		}

		public override string ToString()
		{
			// With ID 7, Name level_start, Category game and an empty Label, this gives "7.
			// level_start, game", then a newline and the JSON.
			var result = ID + ". " + Name + ", " + Category;
			
			// Label is left out of the heading when null or empty, but it still appears in the
			// JSON as event_label.
			if (!string.IsNullOrEmpty(Label))
				result += ", " + Label;
			
			result += "\n" + ToJson();
			
			return result;
		}

		public class Factory : Factory<Event> { }
		
		public class CustomFactory : IFactory<Event>
		{
			private readonly DiContainer _container;

			public CustomFactory(DiContainer container)
			{
				_container = container;
			}

			public Event Create()
			{
				var result = _container.Instantiate<Event>();
				Filler.FillGeneric(result);
				return result;
			}
		}
	}
}
