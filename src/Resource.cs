/*
 * Reads and changes player resource amounts by type, mapping each type to a field of Root.Player,
 * and shows a reward popup for a resource. The constructor stores the popup and the move signal in
 * static fields. AddModel with Moves and ShowView therefore need an instance to have been built,
 * while the other static methods read and write Root.Player directly.
 */
using System;
using System.Linq;
using ValviNia.Game.Signals;
using ValviNia.Model;
using ValviNia.UI.Windows;
using ValviNia.Sprites;
using Redist.Core;

namespace ValviNia
{
	public class Resource
	{
		[ProvideSprite]
		public enum Type
		{
			None = -1,
			Coins,
			Lives,
			Pin,
			Blender,
			Turner,
			Spin,
			Moves,
			Points,
			Paw
		}

		private static RewardPopup _popup;
		private static AddMoves _addMoves;

		public Resource(RewardPopup popup, AddMoves addMoves)
		{
			_addMoves = addMoves;
			_popup = popup;
		}

		public static float Get(System.Collections.Generic.IEnumerable<Type> types)
		{
			// Sums the amounts of several types; a type that Get does not map adds 0. For example,
			// Coins 120 and Moves give 120.
			return types.Select(Get).Sum();
		}

		/// <summary>
		/// Moves, Points and None have no stored amount and read as 0.
		/// </summary>
		public static float Get(Type type)
		{
			switch (type)
			{
				case Type.Coins:
					return Root.Player.Currency.Coins;

				case Type.Lives:
					return Root.Player.Lives.Amount;

				case Type.Pin:
					return Root.Player.Boosters.Pin.Amount;

				case Type.Blender:
					return Root.Player.Boosters.Blender.Amount;

				case Type.Turner:
					return Root.Player.Boosters.Turner.Amount;

				case Type.Spin:
					return Root.Player.Wheel.Spins;
				
				case Type.Paw:
					return Root.Player.Currency.Paws;

				default:
					return 0;
			}
		}

		public static void AddModel(Type type, float amount)
		{
			switch (type)
			{
				case Type.Coins:
					// Each mapped amount is passed through ToInt before it is added to the int
					// field.
					Root.Player.Currency.Coins += amount.ToInt();
					break;

				case Type.Lives:
					Root.Player.Lives.Amount += amount.ToInt();
					break;

				case Type.Pin:
					Root.Player.Boosters.Pin.Amount += amount.ToInt();
					break;

				case Type.Blender:
					Root.Player.Boosters.Blender.Amount += amount.ToInt();
					break;

				case Type.Turner:
					Root.Player.Boosters.Turner.Amount += amount.ToInt();
					break;

				case Type.Spin:
					Root.Player.Wheel.Spins += amount.ToInt();
					break;

				case Type.Moves:
					// The amount is ignored here; every call adds 15 moves through the AddMoves
					// signal.
					_addMoves.Fire(15);
					break;
				
				case Type.Paw:
					Root.Player.Currency.Paws += amount.ToInt();
					break;

				default:
					// Points and None throw, because they have no field to add to.
					throw new ArgumentOutOfRangeException("type", type, null);
			}
		}

		public static void SetModel(Type type, float amount)
		{
			// Negative amounts are ignored without any error, while zero is allowed and sets the
			// field to 0.
			if (amount < 0)
			{
				return;
			}
			switch (type)
			{
				case Type.Coins:
					Root.Player.Currency.Coins = amount.ToInt();
					break;

				case Type.Lives:
					Root.Player.Lives.Amount = amount.ToInt();
					break;

				case Type.Pin:
					Root.Player.Boosters.Pin.Amount = amount.ToInt();
					break;

				case Type.Blender:
					Root.Player.Boosters.Blender.Amount = amount.ToInt();
					break;

				case Type.Turner:
					Root.Player.Boosters.Turner.Amount = amount.ToInt();
					break;

				case Type.Spin:
					Root.Player.Wheel.Spins = amount.ToInt();
					break;

				case Type.Paw:
					Root.Player.Currency.Paws = amount.ToInt();
					break;

				// Moves, Points and None all throw here, because setting has no case for them.
				default:
					throw new ArgumentOutOfRangeException("type", type, null);
			}
		}

		public static void ShowView(Type type, int amount, Action callback = null)
		{
			// The popup is configured through chained calls and then shown; the callback, which
			// may be null, is handed to OnComplete.
			_popup.SetResource(type)
					.SetAmount(amount)
					.OnComplete(callback)
					.Show();
		}
	}
}
