/*
 * Copies one stream into another asynchronously through a single buffer used as a ring, so a read
 * into the free part can be pending while a write of the filled part is pending. CopyToAsync
 * builds an AsyncStreamCopy and returns the task from Start, which issues the first BeginRead;
 * each completion callback then moves the read and write windows under _sync and starts the next
 * operation. The copy ends when input returns zero bytes with no write pending; the output is
 * flushed before the task completes. An exception in a callback faults the task, and later
 * callbacks return without starting more work.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Infragistics.Prototypes
{
    public static class StreamExtensions
    {
        /// <summary>
        /// bufferSize defaults to 0x4000 (16384) bytes; the returned task completes only after the
        /// final Flush.
        /// </summary>
        public static Task CopyToAsync(this Stream source, Stream target, int bufferSize = 0x4000)
        {
            var streamCopy = new AsyncStreamCopy(source, target, bufferSize);
            return streamCopy.Start();
        }

        internal class AsyncStreamCopy
        {
            private readonly object _sync = new object();

            private readonly byte[] _buffer;
            private readonly Stream _inputStream;
            private readonly Stream _outputStream;
            private readonly TaskCompletionSource<object> _result;

            /// <summary>
            /// Reader's window: the next BeginRead fills the buffer from _readOffset up to, but not
            /// including, _readLimit.
            /// </summary>
            private int _readOffset, _readLimit;
            private bool _reading, _readingDone;

            /// <summary>
            /// Writer's window: bytes from _writeOffset up to _writeLimit have been read and wait
            /// to be written.
            /// </summary>
            private int _writeOffset, _writeLimit;
            private bool _writing;
            /// <summary>
            /// Size of the pending write, added to _writeOffset when EndWrite succeeds.
            /// </summary>
            private int _writingBytes;

            private Exception _failure;

            private bool _done;


            public AsyncStreamCopy(Stream inputStream, Stream outputStream, int bufferSize)
            {
                _outputStream = outputStream;
                _inputStream = inputStream;
                _buffer = new byte[bufferSize];

                _readOffset = 0;
                _readLimit = _buffer.Length;
                _reading = false;

                _writeOffset = 0;
                _writeLimit = 0;
                _writing = false;

                _done = false;

                _result = new TaskCompletionSource<object>();
            }


            public Task Start()
            {
                lock (_sync)
                {
                    Read();
                }
                return _result.Task;
            }


            // Precondition: We are lock'ed

            private void Read()
            {
                _reading = true;
                _inputStream.BeginRead(_buffer, _readOffset, _readLimit - _readOffset, ReadCompleted, null);
            }

            private void ReadCompleted(IAsyncResult result)
            {
                var complete = false;
                try
                {
                    lock (_sync)
                    {
                        var readBytes = _inputStream.EndRead(result);
                        if (_failure != null)
                            return;

                        // If a Fail happens while we're inside EndRead,
                        // the results are immediately set and so we
                        // have no work to do anymore
                        if (readBytes == 0)
                        {
                            _readingDone = true;
                            _reading = false;
                            if (!_writing)
                                complete = true;
                        }
                        else
                        {
                            // Example with a 16-byte buffer: a first read of 10 bytes moves
                            // _readOffset and _writeLimit to 10, so Write sends bytes 0-9 while
                            // the next Read targets bytes 10-15.
                            _readOffset += readBytes;

                            if (_writeLimit < _readOffset)
                                _writeLimit = _readOffset;

                            // On reaching the end, the reader wraps to 0 and may only refill up to
                            // the writer's position; with the writer still at 0, _readLimit
                            // becomes 0 and reading pauses until a write frees space.
                            if (_readOffset == _buffer.Length)
                            {
                                _readOffset = 0;
                                _readLimit = _writeOffset;
                            }

                            if (!_writing)
                                Write();

                            _reading = false;

                            // With both limits at 0 neither side has a window, so the reader is
                            // handed the whole buffer again instead of stalling.
                            if (_readLimit == 0 && _writeLimit == 0)
                                _readLimit = _buffer.Length;

                            // A read starts only while free space remains and input hasn't ended;
                            // otherwise WriteCompleted restarts the reader later.
                            if (_readOffset < _readLimit && !_readingDone)
                                Read();
                        }
                    }
                } catch (Exception ex)
                {
                    // Clearing complete keeps a failing callback from calling Done; Fail completes
                    // the task instead.
                    complete = false;
                    Fail(ex);
                }
                if (complete)
                    Done();
            }

            // Precondition: We are lock'ed

            private void Write()
            {
                _writing = true;
                // Each write sends the whole filled window in one call.
                _writingBytes = _writeLimit - _writeOffset;
                _outputStream.BeginWrite(_buffer, _writeOffset, _writingBytes, WriteCompleted, null);
            }

            private void WriteCompleted(IAsyncResult result)
            {
                var complete = false;
                try {
                    lock (_sync)
                    {
                        _writing = false;
                        _outputStream.EndWrite(result);
                        if (_failure != null)
                            return;

                        // If a Fail happens while we're inside EndWrite,
                        // the results are immediately set and so we
                        // have no work to do anymore
                        _writeOffset += _writingBytes;
                        // When the writer reaches the end, it wraps to 0 and takes over whatever
                        // the reader has already put at the start. The reader may then fill up to
                        // the buffer end again.
                        if (_writeOffset == _buffer.Length)
                        {
                            _writeOffset = 0;
                            _writeLimit = _readOffset;
                            _readLimit = _buffer.Length;
                        }

                        // Example: after writing bytes 10-15 of a 16-byte buffer with the reader
                        // having filled 0-3, _writeLimit is 4, so bytes 0-3 are written next.
                        if (_writeOffset < _writeLimit)
                            Write();

                        // Space the writer has just freed widens the reader's window.
                        if (_readLimit < _writeOffset)
                            _readLimit = _writeOffset;

                        if (_readLimit == 0 && _writeLimit == 0)
                            _readLimit = _buffer.Length;

                        if (!_reading)
                        {
                            // A finished write restarts an idle reader. When input has already
                            // ended and no read or write is pending, the copy is complete.
                            if (!_readingDone)
                                Read();
                            else if (!_writing)
                                complete = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    complete = false;
                    Fail(ex);
                }
                if (complete)
                    Done();
            }


            private void Done()
            {
                lock (_sync)
                {
                    // _done guards against completing twice. A second Done throws and a second Fail is ignored
                    // instead of setting the task again.
                    if (_done)
                        throw new ArgumentException("Done already called");
                    _done = true;
                }

                // A Flush exception here completes the task with that exception.
                try
                {
                    // Flush runs once, after the last write has completed and outside the lock.
                    _outputStream.Flush();
                }
                catch (Exception ex)
                {
                    _result.SetException(ex);
                    return;
                }
                _result.SetResult(null);
            }


            private void Fail(Exception e)
            {
                lock (_sync)
                {
                    if (_done)
                        return;
                    _done = true;
                    // A set _failure makes callbacks still in flight return right after their
                    // EndRead or EndWrite.
                    _failure = e;
                }

                _result.SetException(e);
            }
        }
    }    
}
