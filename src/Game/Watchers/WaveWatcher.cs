/*
 * Spreads a visual wave from a damaged item view. Each LaunchWave signal schedules a step 0.1
 * seconds later that finds the field cells in a square around the view and calls Wave, with the
 * origin and force, on every other view there that implements IWaveAffected.
 */
using System.Linq;
using ValviNia.Game.Field;
using ValviNia.Game.Items.View;
using ValviNia.Game.Signals;
using DG.Tweening;
using Redist.Core;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Watchers
{
    public class WaveWatcher : IInitializable, System.IDisposable
    {
        private LaunchWave _launchWave;
        private Field.Field _model;
        private Field.Field.View _view;

        public WaveWatcher(LaunchWave launchWave, Field.Field model, Field.Field.View view)
        {
            _launchWave = launchWave;
            _model = model;
            _view = view;
        }

        public void Initialize()
        {
            _launchWave.Listen(OnDamage);
        }

        public void Dispose()
        {
            _launchWave.Unlisten(OnDamage);
        }

        private void OnDamage(ItemView view, float force)
        {
            DOTween.Sequence().AppendInterval(0.1f).AppendCallback(() =>
            {
                var origin = view.transform.localPosition;
                // Square size is force passed through ToInt plus one, e.g. force 2 gives 3; the
                // source view is excluded and views without IWaveAffected are skipped.
                _model.GetSquare(view.Position, (force).ToInt() + 1).Select(c => c.Item.With(i => _view[i]))
                    .Except(view)
                    .ForEach(v => v.As<IWaveAffected>().IfNotNull(w => w.Wave(origin, force)));
            });
        }
    }
}
