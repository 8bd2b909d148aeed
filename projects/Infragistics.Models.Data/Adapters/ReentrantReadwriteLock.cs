using System;
using System.Threading;

namespace Infragistics.Models.Data.Adapters
{
  /// <summary>
  /// A specialized version of a ReaderWriteLock.
  /// </summary>
  public class ReentrantReadwriteLock
  {
    #region Private Members

    private int _lock;
    private EventWaitHandle _readEvent;
    private uint _readWaiters;
    private int _readers;
    private EventWaitHandle _upgradeEvent;
    private uint _upgradeWaiters;
    private EventWaitHandle _writeEvent;
    private uint _writeWaiters;
    private int _writerId;
    private int _writers;

    #endregion //Private Members

    #region Methods

    /// <summary>
    /// Acquires a lock to read a resource.
    /// </summary>
    /// <param name="millisecondsTimeout">An integer specifying time-out value.</param>
    public void AcquireReaderLock(int millisecondsTimeout)
    {
      Lock();
      // A reader may enter while no writer holds or waits, or when the calling thread already
      // holds the write lock, which lets a writer read reentrantly.
      while (!((_writers == 0 && _writeWaiters == 0) || (_writers > 0 && _writerId == Thread.CurrentThread.ManagedThreadId)))
      {
        if (_readEvent == null)
          LazyCreateEvent(ref _readEvent, false);
        else
          WaitOnEvent(_readEvent, ref _readWaiters, millisecondsTimeout);
      }
      _readers++;
      Unlock();
    }

    /// <summary>
    /// Acquires a lock to write a resource.
    /// </summary>
    /// <param name="millisecondsTimeout">An integer specifying time-out value.</param>
    public void AcquireWriterLock(int millisecondsTimeout)
    {
      Lock();
      // A writer waits while any reader or other writer holds the lock, except when this thread
      // already owns the write lock, in which case the count simply goes up.
      while ((_readers != 0 || _writers != 0) && (!(_writers > 0 && _writerId == Thread.CurrentThread.ManagedThreadId)))
      {
        if (_writeEvent == null)
          LazyCreateEvent(ref _writeEvent, true);
        else
          WaitOnEvent(_writeEvent, ref _writeWaiters, millisecondsTimeout);
      }
      _writers++;
      _writerId = Thread.CurrentThread.ManagedThreadId;
      Unlock();
    }

    /// <summary>
    /// Atomically converts a write lock to a read lock.
    /// </summary>
    public void DowngradeToReaderLock()
    {
      Lock();
      _writers--;
      if (_writers == 0)
        _writerId = -1;
      UnlockAndWakeUpAppropriateWaiters();
    }

    /// <summary>
    /// Decrements the number of readers.
    /// </summary>
    public void ReleaseReaderLock()
    {
      Lock();
      _readers--;
      UnlockAndWakeUpAppropriateWaiters();
    }

    /// <summary>
    /// Decrements the number of writers.
    /// </summary>
    public void ReleaseWriterLock()
    {
      Lock();
      _writers--;
      if (_writers == 0)
        _writerId = -1;
      UnlockAndWakeUpAppropriateWaiters();
    }

    /// <summary>
    /// Atomically converts a read lock to a write lock
    /// </summary>
    /// <param name="millisecondsTimeout">An integer specifying time-out value.</param>
    public void UpgradeToWriterLock(int millisecondsTimeout)
    {
      Lock();
      // An upgrade waits until the caller is the only reader and no writer holds the lock; a
      // second upgrader throws instead of waiting, since two would wait on each other forever.
      while (_readers != 1 || _writers != 0)
      {
        if (_upgradeEvent == null)
          LazyCreateEvent(ref _upgradeEvent, false);
        else
        {
          if (_upgradeWaiters > 0)
          {
            Unlock();
            throw new InvalidOperationException(SR.LockAlreadyInProcessDeadlock);
          }
          else
            WaitOnEvent(_upgradeEvent, ref _upgradeWaiters, millisecondsTimeout);
        }
      }
      _writers++;
      _writerId = Thread.CurrentThread.ManagedThreadId;
      Unlock();
    }

    /// <summary>
    /// The spin lock is released while the event is created and taken back afterwards, so another
    /// thread may have stored one already; the loser's event is discarded.
    /// </summary>
    private void LazyCreateEvent(ref EventWaitHandle waitEvent, bool makeAutoResetEvent)
    {
      Unlock();
      EventWaitHandle newEvent;
      if (makeAutoResetEvent)
        newEvent = new AutoResetEvent(false);
      else
        newEvent = new ManualResetEvent(false);
      Lock();
      if (waitEvent == null)          // Do this inside spin lock, check to make sure was not created while spinning
        waitEvent = newEvent;
    }
    private void Lock()
    {
      // A value of 1 means held and 0 means free; the first failed exchange falls into Spin.
      if (Interlocked.CompareExchange(ref _lock, 1, 0) != 0)
        Spin();
    }
    private void Spin()
    {
      int spinIterations = 0;
      while (true)
      {
        // Short busy waits are tried only on multiprocessor machines and only for the first three
        // rounds, after which it yields the time slice each round.
        if (spinIterations < 3 && Environment.ProcessorCount > 1)
          Thread.SpinWait(20);                // Wait several processor instructions worth of time
        else
          Thread.Sleep(0);                    // yield without being willing to give up threads of similar or equal priority
        if (Interlocked.CompareExchange(ref _lock, 1, 0) == 0)
          return;
        spinIterations++;
      }
    }
    private void Unlock()
    {
      _lock = 0;
    }
    private void UnlockAndWakeUpAppropriateWaiters()
    {
      // Waiting writers are woken first, then readers, then an upgrader, and the spin lock is
      // always released before the event is set.
      if (_writeWaiters > 0 && _readers == 0)
      {
        Unlock();
        _writeEvent.Set();
      }
      else if (_readWaiters != 0 && _readers >= 0)
      {
        Unlock();
        _readEvent.Set();
      }
      else if (_upgradeWaiters != 0 && _readers == 1)
      {
        Unlock();
        _upgradeEvent.Set();
      }
      else
      {
        Unlock();
      }
    }
    /// <summary>
    /// On success this returns with the spin lock held again so the caller's loop can recheck its
    /// condition; on timeout it releases the lock and throws.
    /// </summary>
    private void WaitOnEvent(EventWaitHandle waitEvent, ref uint numWaiters, int millisecondsTimeout)
    {
      waitEvent.Reset();
      numWaiters++;
      bool waitSucceeded = false;
      Unlock();
      try
      {
        if (!waitEvent.WaitOne(millisecondsTimeout))
          throw new InvalidOperationException(SR.LockTimeout);
        waitSucceeded = true;
      }
      finally
      {
        Lock();
        numWaiters--;
        if (!waitSucceeded)     // Unlock if an exception occured during Wait
          Unlock();
      }
    }

    #endregion //Methods
  }
}
