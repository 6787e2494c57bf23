/*
 * Base class that records whether Dispose has run and skips the finalizer once it has; subclasses
 * override Dispose(bool) to release resources.
 */
using System;
using System.Diagnostics;

namespace Operator.Infrastructure.Utils
{
    public abstract class DisposableResource : IDisposable
    {
        private bool _disposed = false;

        protected bool Disposed => this._disposed;

        [DebuggerStepThrough]
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~DisposableResource()
        {
            this.Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Overrides must call this base method so that Disposed becomes true.
            this._disposed = true;
        }
    } 
}
