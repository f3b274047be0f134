/*
 * Picks wheel rewards by weighted chance and grants them. Roll spends a spin if one is available;
 * otherwise it starts a spin purchase, and a successful Spin purchase reported by PurchaseEnd
 * rolls instead. Each roll subtracts one spin, draws a random number, and adds up the weights
 * until the draw falls within the running total; it then logs the reward, raises OnRoll and adds
 * the resource. The shop and purchase signal sit in static fields for the static Roll, so the
 * constructor must run before any roll.
 */
using System;
using System.Collections.Generic;
using ValviNia.Configurations;
using ValviNia.Extensions.Zenject;
using ValviNia.IAPs;
using ValviNia.Signals;
using ValviNia.Sprites;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace ValviNia.UI.Wheel
{
    public class Wheel : Zenject.IInitializable, IDisposable, IPlatformDependent
    {
        private static IShop _shop;
        private static PurchaseEnd _purchaseEnd;

        [ProvideSprite]
        public enum Reward
        {
            Error = -1,
            Blender,
            LifeX2,
            TurnerX2,
            Empty2,
            Pin,
            Life,
            Turner,
            Empty1,
            Coins,
            CoinsX2
        }

        /// <summary>
        /// The weights sum to 1.0 (0.04+0.05+0.06+0.08+0.1+0.12+0.15+0.4), so each reward's share
        /// of draws equals its weight.
        /// </summary>
        private static Dictionary<Reward, float> _chances = new Dictionary<Reward, float>
        {
            {Reward.TurnerX2, .04f},
            {Reward.LifeX2, .05f},
            {Reward.Empty2, .06f},
            {Reward.Blender, .08f},
            {Reward.Pin, .1f},
            {Reward.Turner, .12f},
            {Reward.Empty1, .15f},
            {Reward.Life, .4f}
        };

        public Wheel(IShop shop, PurchaseEnd purchaseEnd)
        {
            _shop = shop;
            _purchaseEnd = purchaseEnd;
        }

        public void InitializeOnPlatform(Config.Platform type)
        {
            if (type != Config.Platform.GameRoomPaid)
            {
                return;
            }

            // Replaces the static table for every later roll: CoinsX2 takes LifeX2's weight and
            // Coins takes Life's.
            _chances = new Dictionary<Reward, float>
            {
                {Reward.TurnerX2, .04f},
                {Reward.CoinsX2, .05f},
                {Reward.Empty2, .06f},
                {Reward.Blender, .08f},
                {Reward.Pin, .1f},
                {Reward.Turner, .12f},
                {Reward.Empty1, .15f},
                {Reward.Coins, .4f}
            };
        }

        public static event Action<Reward> OnRoll;

        public static void Roll()
        {
            // With zero or fewer spins, Roll buys one instead; the roll then comes from
            // OnPurchaseEnd.
            if (Resource.Get(Resource.Type.Spin) <= 0)
            {
                _shop.Buy(PurchaseId.Spin);
                return;
            }

            RollInternal();
        }

        public void Initialize()
        {
            _purchaseEnd.Listen(OnPurchaseEnd);
        }

        public void Dispose()
        {
            _purchaseEnd.Unlisten(OnPurchaseEnd);
        }

        private static void RollInternal()
        {
            Resource.AddModel(Resource.Type.Spin, -1);
            var rand = Random.Range(0f, 1f);
            var chance = 0f;
            // Trace with the default table, taking entries in the listed order: a draw of 0.2
            // passes TurnerX2 (0.04), LifeX2 (0.09) and Empty2 (0.15), and stops at Blender, whose
            // running total is 0.23.
            foreach (var pair in _chances)
            {
                chance += pair.Value;
                // The draw must be at most the running total; a draw equal to it counts as a hit.
                if (rand > chance)
                {
                    continue;
                }

                Analytics.Events.WheelReward(pair.Key);
                // Subscribers see the reward before it is added to the resources; GiveReward
                // follows.
                OnRoll?.Invoke(pair.Key);
                GiveReward(pair.Key);
                break;
            }
        }

        private static void GiveReward(Reward reward)
        {
            Resource.Type resource;
            var amount = 1;
            // Empty and error results grant nothing.
            if (reward == Reward.Error || reward == Reward.Empty1 || reward == Reward.Empty2)
            {
                return;
            }

            if (reward == Reward.TurnerX2)
            {
                resource = Resource.Type.Turner;
                amount = 2;
            }
            else if (reward == Reward.LifeX2)
            {
                resource = Resource.Type.Lives;
                amount = 2;
            }
            else if (reward == Reward.Blender)
            {
                resource = Resource.Type.Blender;
            }
            else if (reward == Reward.Pin)
            {
                resource = Resource.Type.Pin;
            }
            else if (reward == Reward.Turner)
            {
                resource = Resource.Type.Turner;
            }
            else if (reward == Reward.Life)
            {
                resource = Resource.Type.Lives;
            }
            else if (reward == Reward.Coins)
            {
                resource = Resource.Type.Coins;
                amount = 150;
            }
            else if (reward == Reward.CoinsX2)
            {
                resource = Resource.Type.Coins;
                amount = 300;
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(reward), reward, null);
            }

            Resource.AddModel(resource, amount);
        }

        private void OnPurchaseEnd(bool b, PurchaseId purchaseId, string arg3)
        {
            // Only successful Spin purchases trigger a roll; failures and other products are
            // ignored.
            if (!b || purchaseId != PurchaseId.Spin)
            {
                return;
            }

            RollInternal();
        }
    }
}
