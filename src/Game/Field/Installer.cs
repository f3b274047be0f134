/*
 * Registers the field model, its view, the generator and the controller as singletons bound with
 * their interfaces, so Zenject drives FieldController's initialize, late-initialize and dispose
 * calls; it also binds the integer -1 under the id SEED.
 */
using ValviNia.Game.Combinations;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.Game.Operations;
using ValviNia.Game.Pools;
using ValviNia.Game.Signals;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Field
{
    public class Installer : Installer<Installer>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<Field>()
                .AsSingle();
            Container.BindInterfacesAndSelfTo<Field.View>()
                .AsSingle();
            Container.BindInterfacesAndSelfTo<Generator>()
                .AsSingle();
            Container.BindInstance(-1)
                .WithId("SEED");
            Container.BindInterfacesAndSelfTo<FieldController>()
                .AsSingle();
        }
    }
}
