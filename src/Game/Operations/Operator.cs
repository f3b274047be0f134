/*
 * Queues operations whose models are already updated and plays their views one at a time.
 * VisualizeAll stops the hint, sets Visualizing and starts the chain. Each UpdateView gets
 * VisualizeNext as its callback, so the next view starts only when the previous one reports done.
 * When the queue drains, Visualizing is cleared and OnVisualizationComplete fires. Operations
 * enqueued while the chain runs are played by the same chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValviNia.Game.Operations
{
    public class Operator
    {
        public bool Empty => _operationsToVisualize.Count == 0;
        public event Action OnVisualizationComplete;

        private readonly Queue<Operation> _operationsToVisualize = new Queue<Operation>();
        private readonly List<Zenject.IFactory> _factories;
        private readonly Hint _hint;
        public bool Visualizing;

        public Operator(List<Zenject.IFactory> factories, Hint hint)
        {
            _factories = factories;
            _hint = hint;
        }

        /// <summary>
        /// Returns the first registered factory of type T, or default (null for class types) when
        /// none matches.
        /// </summary>
        public T GetFactory<T>() where T : Zenject.IFactory => _factories.OfType<T>().FirstOrDefault();

        public void AddToVisualization(Operation operation)
        {
            _operationsToVisualize.Enqueue(operation);
        }

        public void VisualizeAll()
        {
            // Guards against starting a second chain while one is still waiting on callbacks.
            if (Visualizing)
                return;

            if (_operationsToVisualize.Count <= 0)
                return;

            _hint.Stop();
            Visualizing = true;
            VisualizeNext();
        }

        private void VisualizeNext()
        {
            if (_operationsToVisualize.Count <= 0)
            {
                Visualizing = false;
                OnVisualizationComplete?.Invoke();
                return;
            }

            _operationsToVisualize.Dequeue().UpdateView(VisualizeNext);
        }
    }
}
