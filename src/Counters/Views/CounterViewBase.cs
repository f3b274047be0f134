/*
 * Non-generic MonoBehaviour base that declares the Start and UpdateText every counter view
 * implements.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

namespace ValviNia.Counters.Views
{
    public abstract class CounterViewBase : MonoBehaviour
    {
        public abstract void Start();
        protected abstract void UpdateText();        
    }
}
