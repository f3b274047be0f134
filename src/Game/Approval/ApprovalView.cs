/*
 * Shows pooled praise labels. Show takes a label from the pool, sets its localized text by index
 * and plays a one-second rotate, squash, gradient and outline animation, then returns the label to
 * the pool. The nested pool resets each label to one start pose whenever a label is created,
 * spawned or reinitialized, so every animation begins from the same state.
 */
using System;
using ValviNia.Extensions;
using ValviNia.Languages;
using DG.Tweening;
using Redist.Core;
using TMPro;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Approval
{
    public class ApprovalView : MonoBehaviour
    {
        [Inject] private Pool _pool;

        public void Show(int index)
        {
            var text = _pool.Spawn();
            // The enum member name is built from the index; for example, index 3 looks up
            // Approval3, and Enum.Parse throws if no member has that name.
            text.text = Localization.GetText((LocalizationItem)Enum.Parse(typeof(LocalizationItem), "Approval" + index));
            Animate(text);
        }

        private void Animate(TextMeshProUGUI text)
        {
            var transform = text.transform;
            // Four tracks start at 0. Rotation lasts 18/30 s and scale lasts 29/30 s. The gradient
            // track lasts 14/30 s, then a fade that starts after a 12/30 s delay and runs 4/30 s,
            // for 30/30 s in all. The outline track lasts 14 + 12 + 4 = 30/30 s. The tweens start
            // from the pool's reset pose of scale 0 and rotation -19 degrees.
            var sequence = DOTween.Sequence()
                .Append(transform.DOLocalRotate(new Vector3(0, 0, 10), 8f/30f, RotateMode.Fast))
                .Append(transform.DOLocalRotate(new Vector3(0, 0, -1.5f), 6f/30f, RotateMode.Fast))
                .Append(transform.DOLocalRotate(Vector3.zero, 4f/30f, RotateMode.Fast))
                .Insert(0, DOTween.Sequence()
                    .Append(transform.DOScale(new Vector3(0.65f, 1.08f), 4f/30f))
                    .Append(transform.DOScale(new Vector3(1.1f, 0.66f), 5f/30f))
                    .Append(transform.DOScale(Vector3.one, 4f/30f))
                    .AppendInterval(8f/30f)
                    .Append(transform.DOScale(new Vector3(0.8f, 0.5f), 4f/30f))
                    .Append(transform.DOScale(new Vector3(1.92f, 3), 4f/30f)))
                .Insert(0, DOTween.Sequence()
                    .Append(text.DoGradientFrom(new VertexGradient(Color.white), 14f/30f))
                    .Append(text.DOFade(0, 4f/30f).SetDelay(12f/30f)))
                .Insert(0, DOTween.Sequence()
                    .Append(text.OutlineFrom(Color.white, 14f/30f))
                    .AppendInterval(12f/30f)
                    .Append(text.DoOutlineFade(0, 4f/30f)));

            // The callback is appended after the longest track, at about one second, so the label
            // is despawned only after every track has finished.
            sequence.AppendCallback(() =>
            {
                _pool.Despawn(text);
            });
        }

        public class Pool : MonoMemoryPool<TextMeshProUGUI>
        {
            /// <summary>
            /// One copy of the font material is made from the first created label, and every
            /// non-Japanese label is given that same copy.
            /// </summary>
            private Material _textFontMaterial;
            
            protected override void OnSpawned(TextMeshProUGUI item)
            {
                base.OnSpawned(item);
                Reset(item);
            }

            protected override void OnCreated(TextMeshProUGUI item)
            {
                base.OnCreated(item);
                if (_textFontMaterial == null)
                {
                    _textFontMaterial = new Material(item.fontSharedMaterial);
                }
                Reset(item);
            }

            protected override void Reinitialize(TextMeshProUGUI item)
            {
                base.Reinitialize(item);
                Reset(item);
            }

            private void Reset(TextMeshProUGUI item)
            {
                var col = item.outlineColor;
                // The outline alpha goes back to 255 and the text alpha goes back to 1, because
                // the previous animation faded both to 0.
                item.outlineColor = new Color32(col.r, col.g, col.b, 255);
                item.SetAlpha(1);
                item.transform.SetScale(0);
                item.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -19));
                // For Japanese, the label keeps whatever font material it already has.
                if (Localization.CurrentLanguage != Language.Jp)
                {
                    item.fontMaterial = _textFontMaterial;
                }
                // Moving the label to the last sibling draws it above labels that are still
                // animating.
                item.transform.SetAsLastSibling();
                item.GetComponent<FontChangingText>().IfNotNull(t => t.UpdateText());
            }
        }
    }
}
