/*
 * Spawns a paw only into an empty cell, with a chance that depends on the player's games played
 * and the paws claimed today.
 */
using System;
using ValviNia.Game.Items.Model;
using ValviNia.Model;

namespace ValviNia.Game.Items
{
	public class PawSpawner : Spawner
	{
		public PawSpawner(Item.Pool pool) : base(pool)
		{
		}

		public override bool CanSpawn(Cell cell)
		{
			return cell.Item == null && Random.NextDouble() < GetChance();
		}

		private double GetChance()
		{
		    // Players with four or fewer games get 10%, others 7%. Once 10 paws have been claimed
		    // today, this drops to 1% or 0.5%.
		    return Root.Player.GamesPlayed > 4
		        ? Root.Player.Currency.PawsClaimedToday >= 10 ? 0.005 : 0.07
		        : Root.Player.Currency.PawsClaimedToday >= 10 ? 0.01 : 0.1;
		}
	}
}
