/*
 * Binds the approval feature: a single ApprovalWatcher, an ApprovalView component added to the
 * object tagged ApprovalView, and a pool of three labels made from the Approval prefab resource
 * and placed under that view.
 */
using TMPro;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Approval
{
    public class Installer : Zenject.Installer<Installer>
    {
        public override void InstallBindings()
        {
            // NonLazy creates the watcher at install time. Binding its interfaces registers
            // IInitializable and IDisposable, so the container calls its Initialize and Dispose.
            Container.BindInterfacesAndSelfTo<ApprovalWatcher>().AsSingle().NonLazy();
            Container.Bind<ApprovalView>().FromNewComponentOn(GameObject.FindGameObjectWithTag("ApprovalView")).AsSingle();
            Container.BindMemoryPool<TextMeshProUGUI, ApprovalView.Pool>().WithFixedSize(3)
                .FromComponentInNewPrefabResource("Prefabs/Pools/Approval")
                .UnderTransform(ctx => Container.Resolve<ApprovalView>().transform);
        }
    }
}
