/*
 * Lets models tell views that they changed. An observer registers once, and NotifyObservers calls
 * UpdateData on each, passing the model itself. StartBatchChange and EndBatchChange bracket a run
 * of changes so views redraw once.
 */
using System.Collections.Generic;

namespace AstroLords.Observers
{
    public interface IObservable
    {
        void AddObserver(IObserver observer);
        void RemoveObserver(IObserver observer);
    }

    public interface IObserver
    {
        void UpdateData(IObservable data);
    }

    /// <summary>
    /// Notifications made inside a batch are held and sent once when the batch ends.
    /// </summary>
    public class Observable : IObservable
    {
        private readonly List<IObserver> _observers = new List<IObserver>();
        private int _batchDepth;
        private bool _changedInBatch;

        public void AddObserver(IObserver observer)
        {
            // Adding an observer twice still notifies it only once.
            if (!_observers.Contains(observer))
            {
                _observers.Add(observer);
            }
        }

        public void RemoveObserver(IObserver observer)
        {
            _observers.Remove(observer);
        }

        public void NotifyObservers()
        {
            if (_batchDepth > 0)
            {
                _changedInBatch = true;
                return;
            }

            // A copy, so an observer may remove itself while being notified.
            foreach (IObserver observer in _observers.ToArray())
            {
                observer.UpdateData(this);
            }
        }

        public void StartBatchChange()
        {
            _batchDepth++;
        }

        /// <summary>
        /// Calls must be paired with StartBatchChange. With two nested batches, notifications
        /// inside them are held until the second EndBatchChange, which sends one. A batch with no
        /// notification sends none.
        /// </summary>
        public void EndBatchChange()
        {
            _batchDepth--;
            if (_batchDepth == 0 && _changedInBatch)
            {
                _changedInBatch = false;
                NotifyObservers();
            }
        }
    }
}
