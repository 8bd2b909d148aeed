/*
 * Extension helpers for WPF geometry, regular expressions, streams and strings, plus a
 * callback-driven stream copier. The geometry helpers build on each other: MoveToFitIn uses
 * GetCenterPosition, GetDelta and Move to shift a rectangle into a target area. CopyToAsync hands
 * its work to AsyncStreamCopy, which reads and writes through one circular buffer and completes a
 * Task when the input ends or any stream call throws. The string helpers cover title casing, SHA-1
 * hashing of one or several strings, null-tolerant lowering, comparison-aware searching and
 * replacing the last match.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Text;
using System.Windows;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Windows.Controls;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Infragistics.Prototypes
{
    public static class MatrixExtensions
    {
        /// <summary>
        /// Maps only the top-left and bottom-right corners through the matrix and returns the
        /// rectangle spanning those two points; the other two corners are not transformed.
        /// </summary>
        public static Rect TransformBounds(this Matrix matrix, Rect bounds)
        {
            Point topLeft = new Point(bounds.Left, bounds.Top);
            Point bottomRight = new Point(bounds.Right, bounds.Bottom);

            Point dtl = matrix.Transform(topLeft);
            Point dbr = matrix.Transform(bottomRight);

            // The Rect(Point, Point) constructor orders the coordinates, so a flip still gives a
            // valid rect: scaling (0,0,10,5) by X = -1 yields corners (0,0) and (-10,5), hence
            // Rect(-10,0,10,5).
            return new Rect(dtl, dbr);
        }
    }

    public static class RectExtensions
    {
        public static Point GetCenterPosition(this Rect rect)
        {
            // For (10,20,40,60) this is (10 + 20, 20 + 30) = (30,50).
            return new Point(rect.Left + rect.Width / 2d, rect.Top + rect.Height / 2d);
        }

        /// <summary>
        /// Only sizes are compared, not positions, so a source lying outside the target can still
        /// return true; an empty target always returns false.
        /// </summary>
        public static bool CanFitIn(this Rect source, Rect target)
        {
            return !target.IsEmpty &&
                   source.Width <= target.Width &&
                   source.Height <= target.Height;
        }

        public static Rect MoveToFitIn(this Rect source, Rect target)
        {
            // A source already inside the target comes back unchanged.
            if (target.Contains(source))
            {
                return source;
            }

            var dX = 0d;
            var dY = 0d;

            // more vertical?
            if (source.Height > target.Height)
            {
                // get distance from center outwards
                var distance = source.GetCenterPosition().GetDelta(target.GetCenterPosition()).Y;
                // GetDelta returns target minus source, so this vertical shift puts the source's
                // center on the target's: source center Y 15 and target center Y 10 give dY = -5.
                dY = distance;
            }

            // more horizontal
            if (source.Width > target.Width)
            {
                var distance = source.GetCenterPosition().GetDelta(target.GetCenterPosition()).X;
                dX = distance;
            }

            // if we haven't resolved the delta yet, do it the hard way
            if (dY == 0d)
            {
                // is the source below the bottom of the target?
                if (source.Bottom > target.Bottom)
                {
                    // Bottom overhang is pulled up by exactly the overhang: source bottom 30 and
                    // target bottom 25 give dY = -5.
                    dY = (target.Bottom - source.Bottom);
                }
                // is the source above the top of the target?
                else if (source.Top < target.Top)
                {
                    dY = target.Top - source.Top;
                }
            }

            // if we haven't resolved the delta yet, do it the hard way
            if (dX == 0d)
            {
                if (source.Right > target.Right)
                {
                    dX = target.Right - source.Right;
                }
                else if (source.Left < target.Left)
                {
                    dX = target.Left - source.Left;
                }
            }

            // Example: source (0,0,10,10) and target (5,5,20,20); both fit by size, so the top and
            // left overhangs give dY = 5 and dX = 5, and the result is (5,5,10,10).
            return source.Move(dX, dY);
        }

        public static Rect PanToContain(this Rect viewport, Rect target)
        {
            return viewport;
        }

        public static double GetDistance(this Point source, Point point)
        {
            // Example: from (0,0) to (3,4) the deltas are 3 and 4, and the distance is 5.
            double dX = point.X - source.X;
            double dY = point.Y - source.Y;

            // Pythagoras
            return Math.Sqrt((dX * dX) + (dY * dY));
        }

        /// <summary>
        /// Returns target minus source, so source.MoveBy(source.GetDelta(target)) lands on target.
        /// </summary>
        public static Point GetDelta(this Point source, Point target)
        {
            var X = target.X - source.X;
            var Y = target.Y - source.Y;

            return new Point(X, Y);
        }

        public static Point MoveBy(this Point source, Point delta)
        {
            return new Point(source.X + delta.X, source.Y + delta.Y);
        }

        public static Rect Move(this Rect rect, double deltaX, double deltaY)
        {
            // Keeps the size and shifts only the position.
            return new Rect(rect.X + deltaX, rect.Y + deltaY, rect.Width, rect.Height);
        }

        public static Rect Resize(this Rect rect, double deltaWidth, double deltaHeight)
        {
            // Adds to the current size; a result below zero makes the Rect constructor throw
            // ArgumentException.
            return new Rect(rect.X, rect.Y, rect.Width + deltaWidth, rect.Height + deltaHeight);
        }

        public static Rect MoveTo(this Rect rect, double newX, double newY)
        {
            // Keeps the size and replaces only the position.
            return new Rect(newX, newY, rect.Width, rect.Height);
        }

        public static Rect ResizeTo(this Rect rect, double newWidth, double newHeight)
        {
            // A negative new width or height makes the Rect constructor throw ArgumentException.
            return new Rect(rect.X, rect.Y, newWidth, newHeight);
        }

        public static bool IsUnder(Rect rectA, Rect rectB)
        {
            // Not declared as an extension method; returns true when B's bottom edge is greater
            // than A's top edge, without looking at either rect's other edges.
            return rectB.Bottom > rectA.Top;
        }

        /// <summary>
        /// Returns whether the current Rect overlaps with the specified Rect.
        /// i.e. RectA.Contains(Point) or RectB.Contains(Point), Point being any top,bottom,right,left point of the other rect.
        /// </summary>
        /// <param name="rectA">The first Rect to check overlap.</param>
        /// <param name="rectB">The other Rect to check overlap.</param>
        public static bool OverlapsWith(this Rect rectA, Rect rectB)
        {
            // Edges that merely touch count as overlap: (0,0,10,10) and (10,0,5,5) give true.
            // Rect.Empty has negative infinite width, so it never overlaps anything.
            return rectA.Width >= 0 && rectB.Width >= 0 &&
                rectB.X <= rectA.X + rectA.Width && rectB.X + rectB.Width >= rectA.X && rectB.Y <= rectA.Y + rectA.Height && rectB.Y + rectB.Height >= rectA.Y;
        }
        public static bool PerimeterOverlapsWith(this Rect rectA, Rect rectB)
        {
            // True as soon as any single edge coordinate is equal, even when the rectangles are
            // far apart on the other axis; doubles are compared exactly.
            return rectA.Left == rectB.Left || rectA.Top == rectB.Top || rectA.Right == rectB.Right || rectA.Bottom == rectB.Bottom;
        }
        public static bool Contains(this Rect rectA, Rect rectB)
        {
            // Inclusive on every edge, so a rect contains itself.
            return (rectA.Left <= rectB.Left) && (rectA.Top <= rectB.Top) && (rectA.Right >= rectB.Right) && (rectA.Bottom >= rectB.Bottom);
        }
    }
    public static class RegexExtensions
    {
        public static bool ExactMatch(this Regex regex, string input)
        {
            var match = regex.Match(input);

            // Only the first match is examined: pattern \d+ on "12a" matches "12" at index 0, but
            // its length 2 differs from 3, so the result is false.
            return match.Success && match.Index == 0 && match.Length == input.Length;
        }
    }
    public static class StreamExtensions
    {
        /// <summary>
        /// Asynchronously copies bytes from one stream to another.
        /// </summary>
        /// <param name="source">Source stream.</param>
        /// <param name="target">Destination stream.</param>
        /// <param name="bufferSize">Buffer size.</param>
        public static Task CopyToAsync(this Stream source, Stream target, int bufferSize = 16384)
        {
            // Each call builds a new copier with its own buffer, so concurrent copies share no
            // state.
            AsyncStreamCopy asc = new AsyncStreamCopy(source, target, bufferSize);

            return asc.Start();
        }

        /// <summary>
        /// Reads the rest of the stream as UTF-8 text (or as its byte order mark says) and closes it.
        /// </summary>
        public static async Task<string> ReadAllText(this Stream stream)
        {
            using (var reader = new StreamReader(stream))
                return await reader.ReadToEndAsync();
        }

        /// <summary>
        /// Copies through one circular buffer: reads fill [_readOffset, _readLimit) while at most
        /// one write drains [_writeOffset, _writeLimit). All bookkeeping changes under _sync,
        /// because the completion callbacks may run on other threads.
        /// </summary>
        internal class AsyncStreamCopy
        {
            #region Internal data

            private readonly byte[] _buffer;
            private readonly Stream _inputStream, _outputStream;
            private readonly TaskCompletionSource<object> _result;
            private readonly object _sync = new object();

            private int _readOffset, _readLimit; // active read limit, up to buffer length
            private bool _reading;
            private bool _readingDone;

            private int _writeOffset, _writeLimit; // active write limit, up to _writeLimit
            private bool _writing;
            /// <summary>
            /// Remembers how many bytes went to BeginWrite, so WriteCompleted can advance
            /// _writeOffset by that count.
            /// </summary>
            private int _writingBytes;

            /// <summary>
            /// Once set, later read or write callbacks return early without touching the buffer.
            /// </summary>
            private Exception _failure;
            private bool _done;

            #endregion

            #region Constructor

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

            #endregion

            #region Start

            public Task Start()
            {
                lock (_sync)
                {
                    // Read runs while holding the lock; if BeginRead completes synchronously,
                    // ReadCompleted re-enters _sync on the same thread, which Monitor allows.
                    Read();
                }

                return _result.Task;
            }

            #endregion

            #region Reading

            private void Read()
            {
                _reading = true;
                _inputStream.BeginRead(
                    _buffer,
                    _readOffset,
                    _readLimit - _readOffset,
                    ReadCompleted, null);
            }

            private void ReadCompleted(IAsyncResult result)
            {
                var done = false;

                try
                {
                    lock (_sync)
                    {
                        // EndRead is called before the failure check so every begun read is still
                        // ended.
                        int bytesRead = _inputStream.EndRead(result);

                        if (_failure != null)
                        {
                            // failed previously, just exit
                            return;
                        }

                        // Zero bytes marks end of input; the copy finishes here only if no write
                        // is pending, otherwise WriteCompleted finishes it.
                        if (bytesRead == 0)
                        {
                            _readingDone = true;
                            _reading = false;

                            if (!_writing)
                            {
                                done = true;
                            }
                            else
                            {
                                // wait for write to complete
                            }
                        }
                        else
                        {
                            _readOffset += bytesRead;

                            // Newly read bytes extend the region the writer may drain.
                            if (_writeLimit < _readOffset)
                            {
                                _writeLimit = _readOffset;
                            }

                            // The read side reached the end of the buffer, so it wraps to 0. It may only
                            // refill up to _writeOffset, because bytes from there on are still
                            // waiting to be written.
                            if (_readOffset == _buffer.Length)
                            {
                                // full; start from begining
                                _readOffset = 0;
                                _readLimit = _writeOffset;
                            }

                            // At most one write is in flight; if one is running, WriteCompleted
                            // picks up the new bytes.
                            if (!_writing)
                            {
                                Write();
                            }

                            _reading = false;

                            // Both limits at zero means reader and writer are both at the start
                            // with nothing pending, so the whole buffer is free to read again.
                            if (_readLimit == 0 && _writeLimit == 0)
                            {
                                // empty; max out again
                                _readLimit = _buffer.Length;
                            }

                            // When the reader has caught up with unwritten data it stops;
                            // WriteCompleted restarts reading once space frees up.
                            if (_readOffset < _readLimit && !_readingDone)
                            {
                                // when we're both hitting the ceiling, wait for write to finish
                                Read();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Cleared so a failure never also reaches Done.
                    done = false;
                    Fail(e);
                }

                if (done)
                {
                    Done();
                }
            }

            #endregion

            #region Writing

            private void Write()
            {
                _writing = true;

                // Writes the whole contiguous span the reader has filled so far.
                _writingBytes = _writeLimit - _writeOffset;

                _outputStream.BeginWrite(_buffer, _writeOffset, _writingBytes, WriteCompleted, null);
            }

            private void WriteCompleted(IAsyncResult result)
            {
                var done = false;
                try
                {
                    lock (_sync)
                    {
                        _writing = false;

                        _outputStream.EndWrite(result);

                        if (_failure != null)
                        {
                            // failed previously, just exit
                            return;
                        }

                        _writeOffset += _writingBytes;

                        // Example with a 16-byte buffer: one read fills all 16 bytes, and reading
                        // wraps to offset 0 with _readLimit 0. When this write of 16 completes,
                        // _writeOffset wraps to 0, _writeLimit takes the reader's offset 0 and
                        // _readLimit returns to 16, so reading resumes.
                        if (_writeOffset == _buffer.Length)
                        {
                            _writeOffset = 0;
                            _writeLimit = _readOffset;
                            _readLimit = _buffer.Length;
                        }

                        // More data was read while this write ran, so the next write starts
                        // straight away.
                        if (_writeOffset < _writeLimit)
                        {
                            Write();
                        }

                        // Bytes just written become free for the reader up to the new write
                        // offset.
                        if (_readLimit < _writeOffset)
                        {
                            _readLimit = _writeOffset;
                        }

                        if (_readLimit == 0 && _writeLimit == 0)
                        {
                            _readLimit = _buffer.Length;
                        }

                        // The copy ends only when input is exhausted, no read is pending and no
                        // new write was started above.
                        if (!_reading)
                        {
                            if (!_readingDone)
                            {
                                Read();
                            }
                            else if (!_writing)
                            {
                                done = true;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    done = false;
                    Fail(e);
                }

                if (done)
                {
                    Done();
                }
            }

            #endregion

            #region Done/Fail

            /// <summary>
            /// Done and Fail share _done, so the task is completed only once. A second Done throws
            /// and a second Fail is ignored, instead of calling SetResult or SetException twice.
            /// </summary>
            private void Done()
            {
                lock (_sync)
                {
                    if (_done)
                    {
                        throw new ArgumentException("Done already called");
                    }

                    _done = true;
                }

                try
                {
                    // Flush runs outside the lock; a flush failure faults the task instead of
                    // completing it.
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
                    {
                        return;
                    }

                    _done = true;
                    _failure = e;
                }

                // The task is faulted outside the lock, after _done has been set, so later
                // callbacks see the failure and stop.
                _result.SetException(e);
            }

            #endregion

        }
    }
    public static class StringExtensions
    {
        public static string ToTitleCase(this string value)
        {
            // Uses the current UI culture for the case mapping.
            return value.ToTitleCase(CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Sets passed in string to uppercase first letters using a specified CultureInfo
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="cultureInfo">CultureInfo.</param>
        /// <returns>Value in title case.</returns>
        public static string ToTitleCase(this string value, CultureInfo cultureInfo)
        {
            // Null comes back as null and an empty string comes back unchanged.
            if (value == null) return null;
            if (value.Length == 0) return value;

            StringBuilder result = new StringBuilder(value);
            // The first character is uppercased with the current culture, not the passed one.
            result[0] = char.ToUpper(result[0]);
            for (int i = 1; i < result.Length; ++i)
            {
                // Only whitespace starts a word, so "hELLO wORLD" becomes "Hello World" but
                // "jean-luc" becomes "Jean-luc".
                if (char.IsWhiteSpace(result[i - 1]))
                {
                    result[i] = char.ToUpper(result[i], cultureInfo);
                }
                else
                {
                    result[i] = char.ToLower(result[i], cultureInfo);
                }
            }

            return result.ToString();
        }

        public static string GetHash(this string source, int length = 20)
        {
            // SHA-1 produces 20 bytes, so length must lie between 0 and 20.
            if (length > 20 || length < 0)
                throw new ArgumentException("length");

            using (SHA1Managed sha1 = new SHA1Managed())
            {
                var hash = Encoding.UTF8.GetBytes(source);
                sha1.TransformFinalBlock(hash, 0, hash.Length);

                // The hash covers the UTF-8 bytes of source.
                return sha1.Hash.ToHex(0, length);
            }
        }

        public static string GetHash(this string baseString, params string[] otherStrings)
        {
            using (SHA1Managed sha1 = new SHA1Managed())
            {
                byte[] hash;
                hash = Encoding.UTF8.GetBytes(baseString);
                // The strings are hashed as one run of UTF-8 bytes with no separator, so ("ab",
                // "c") and ("a", "bc") give the same hash.
                if (otherStrings.Length > 0)
                {
                    sha1.TransformBlock(hash, 0, hash.Length, null, 0);
                    int finalCount = otherStrings.Length - 1;
                    for (int i = 0; i < finalCount; i++)
                    {
                        hash = Encoding.UTF8.GetBytes(otherStrings[i]);
                        sha1.TransformBlock(hash, 0, hash.Length, null, 0);
                    }
                    hash = Encoding.UTF8.GetBytes(otherStrings[finalCount]);
                    sha1.TransformFinalBlock(hash, 0, hash.Length);
                }
                else
                {
                    sha1.TransformFinalBlock(hash, 0, hash.Length);
                }
                // BitConverter formats all 20 bytes as uppercase hex pairs joined by hyphens, 59
                // characters in all.
                return BitConverter.ToString(sha1.Hash, 0, 20);
            }
        }

        public static string ToLowerSafe(this string value)
        {
            // Null and empty both give string.Empty, so callers never receive null.
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            // Invariant lowering gives the same result whatever the current culture.
            return value.ToLowerInvariant();
        }

        /// <summary>
        /// Whether the value occurs in the source under the comparison.
        /// </summary>
        public static bool Contains(this string source, string value, StringComparison comparison)
        {
            // An empty value is found at index 0, so it always yields true.
            return source.IndexOf(value, comparison) >= 0;
        }

        /// <summary>
        /// Replaces only the last occurrence of <paramref name="find"/>; without one the source comes back unchanged.
        /// </summary>
        public static string ReplaceLastOccurrence(this string source, string find, string replace)
        {
            int index = source.LastIndexOf(find, StringComparison.Ordinal);
            // Ordinal search: "a.b.c" with find "." and replace "-" finds index 3 and gives
            // "a.b-c".
            return index < 0 ? source : source.Remove(index, find.Length).Insert(index, replace);
        }
    }
}
