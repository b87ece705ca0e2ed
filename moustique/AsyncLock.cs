using System;
using System.Threading;
using System.Threading.Tasks;

namespace moustique
{
	/// <summary>
	/// Allows mutually exclusive access to a shared resource across
	/// multiple execution contexts. Unlike a conventional Monitor
	/// however, this type supports asynchronous Dispose via a new
	/// LockAsync method. That method can be called in a using statement
	/// and the lock will be released on disposing of the returned IDisposable:
	/// 
	///		using (await asyncLock.LockAsync())
	///		{
	///		
	///		}
	/// </summary>
	public sealed class AsyncLock
	{
		/// <summary>
		/// Initial and maximum count of one, so at most one caller holds the lock at a time.
		/// </summary>
		private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
		private readonly Task<IDisposable> _releaser;

		/// <summary>
		/// Caches an IDisposable task for returning from locking call
		/// for multiple callers.
		/// </summary>
		public AsyncLock()
		{
			_releaser = Task.FromResult((IDisposable)new Releaser(this));
		}

		/// <summary>
		/// Locks the caller until all other processing is done.
		/// </summary>
		public Task<IDisposable> LockAsync()
		{
			var wait = _semaphore.WaitAsync();
			// If the wait finished at once, the cached releaser task is returned with no
			// allocation. Otherwise the same releaser is handed back once the semaphore is
			// entered.
			return wait.IsCompleted ? 
				_releaser :
				wait.ContinueWith((_, state) => (IDisposable)state,
					_releaser.Result, CancellationToken.None,
						TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
		}

		sealed class Releaser : IDisposable
		{
			private readonly AsyncLock m_toRelease;
			internal Releaser(AsyncLock toRelease) { m_toRelease = toRelease; }
			public void Dispose() 
			{ 
				// Each dispose frees one slot, so dispose the releaser exactly once per acquired
				// lock.
				m_toRelease._semaphore.Release();
			}
		}
	}
}
