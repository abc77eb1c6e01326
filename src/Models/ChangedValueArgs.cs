/*
 * Carries the old and new value of one change. Dispose only sets Disposed; it releases nothing,
 * and calling it again does nothing.
 */
using System;

namespace BattleRight.SDK.UI.Models
{
    public class ChangedValueArgs<T> : EventArgs, IDisposable
    {
        public T OldValue;
        public T NewValue;

        public ChangedValueArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public bool Disposed { get; internal set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (Disposed || !disposing) return;

            Disposed = true;
        }
    }
}
