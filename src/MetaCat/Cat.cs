/*
 * Drives the menu cat. It stays asleep while any mess exists; otherwise it wakes, and every 7
 * seconds of active time it picks a random event to ask if none is running. Initialize subscribes
 * to each event's Complete, to Mess.Cleared and to room exit requests, and Dispose removes those
 * handlers. _active controls Tick: it turns on when the wake animation ends or the mess is
 * cleared, and off when a room exit plays the sleep animation, which holds back the exit action
 * until that animation finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Extensions;
using ValviNia.Extensions.Zenject;
using ValviNia.Rooms.Signals;
using Spine;
using UnityEngine;
using Zenject;
using Redist.Core;

namespace ValviNia.MetaCat
{
    public class Cat : IInitializable, IDisposable, ITickable, ILateInitializable
    {

        /// <summary>
        /// Holds the event now being asked, and is set back to null when that event completes.
        /// </summary>
        public CatEvent Current;

        private readonly CatView _view;
        private readonly Dictionary<CatEventId, CatEvent> _events;
        
        private float _timer;
        private bool _active;

        private readonly RoomExitRequest _exitRequest;

        public Cat(List<CatEvent> events, CatView view, RoomExitRequest exitRequest)
        {
            // Events are keyed by EventId, so ToDictionary throws if two events share an id.
            _events = events.ToDictionary(e => e.EventId, e => e);
            _view = view;
            _exitRequest = exitRequest;
        }

        public void Initialize()
        {
            if (Mess.Any)
                _view.SetAnimation("idle", false, true);

            _events.Values.ForEach(e => e.Complete += OnEventComplete);
            Mess.Cleared += MessOnCleared;
            _exitRequest.Listen(OnRoomExitRequest);
        }

        public void Dispose()
        {
            _events.Values.ForEach(e => e.Complete -= OnEventComplete);
            Mess.Cleared -= MessOnCleared;
            _exitRequest.Unlisten(OnRoomExitRequest);
        }

        public void Tick()
        {
            if (!_active)
                return;

            // The timer only counts while the cat is active. Once it passes 7 seconds it resets to
            // zero, even if an event is already running and no new one is picked.
            if ((_timer += Time.deltaTime) <= 7)
                return;
            
            _timer = 0;
            GenerateEvent();
        }
        
        public void LateInitialize()
        {
            if (Mess.Any)
                return;

            // The cat starts generating events only when the sleep_end animation completes.
            _view.SetAnimation("sleep_end", false, true).Complete += entry => _active = true;
        }

        private void MessOnCleared() => _active = true;

        private void OnRoomExitRequest(Action action)
        {
            // While mess is present the cat is already asleep, so the exit action runs at once
            // without an animation.
            if (Mess.Any)
            {
                action.InvokeNotNull();
                return;
            }
            
            _active = false;
            _view.SetAnimation("sleep_start", false, true).Complete += entry => action.InvokeNotNull();
        }

        private void OnEventComplete()
        {
            if (Current.With(e => e.EventId) == CatEventId.None)
                return;

            Current = null;
            _view.SetAnimation("idle", true, false);
        }

        private void SetEvent(CatEventId id)
        {
            // A None id is ignored and Current is left unchanged.
            if (id == CatEventId.None)
                return;
            
            Current = _events[id];
            Current.Ask();
        }

        private void GenerateEvent()
        {
            if (Current.With(e => e.EventId) != CatEventId.None)
                return;

            var events = _events.Keys.ToArray();
            // Random.Range with int bounds excludes the upper bound, so each bound event id has an
            // equal chance.
            SetEvent(events[UnityEngine.Random.Range(0, events.Length)]);
        }
    }
}
