/*
 * Damage pattern contract: Run takes a DestroyNode and an optional callback.
 */
using System;

namespace ValviNia.Game.Destructions.Patterns
{
    public interface IDamagePattern
    {
        void Run(DestroyNode group, Action callback = null);
    }
}
