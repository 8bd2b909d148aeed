/*
 * Keeps operation timings and their key frame's span consistent by reacting to property changes on
 * a view document. After Bind subscribes to the document's PropertyChanged event, and while
 * IsEnabled holds, a change to an operation's start or duration can resize its parent key frame. A
 * change to a key frame's duration or start moves or clips that frame's operations. Two flags mark
 * writes made by the handler itself, so the events those writes raise are not handled again by the
 * other branch. Unbind detaches only if ViewDocument returns the same document as it did at Bind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public abstract class KeyFrameMonitor
	{
		protected abstract DataDocument ViewDocument { get; }
		protected abstract Scene CurrentScene { get; }
		protected abstract bool IsEnabled { get; }
		
		/// <summary>
		/// Set while the handler writes operation start times or durations, so the operation branch
		/// ignores the events those writes raise.
		/// </summary>
		private bool _updatingAnimations;
		/// <summary>
		/// Set while the handler writes a key frame duration, so the key frame duration branch
		/// skips that event.
		/// </summary>
		private bool _updatingDuration;

		public void Bind()
		{
			ViewDocument.PropertyChanged += OnDocumentPropertyChanged;
		}

		public void Unbind()
		{
			ViewDocument.PropertyChanged -= OnDocumentPropertyChanged;
		}

		void OnDocumentPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			if (!IsEnabled)
				return;

			if (!_updatingAnimations)
			{
				if (e.Property == Operation.StartTimeMillisecondsProperty ||
					e.Property == Operation.DurationProperty)
				{
					var operation = (Operation)sender;
					KeyFrame keyFrame = operation.ParentElement as KeyFrame;
					if (keyFrame == null)
					{
						// not part of a key frame yet - do not touch
						return;
					}

					int oldEndMilliseconds, newEndMilliseconds;
					if (e.Property == Operation.StartTimeMillisecondsProperty)
					{
						int duration = operation.Duration;
						oldEndMilliseconds = (int)e.OldValue + duration;
						newEndMilliseconds = (int)e.NewValue + duration;
						// An operation moved before its key frame's start is clamped back to that
						// start. The frame is then left unresized.
						if (operation.StartTimeMilliseconds < keyFrame.Start)
						{
							_updatingAnimations = true;
							try
							{
								operation.StartTimeMilliseconds = keyFrame.Start;
							}
							finally
							{
								_updatingAnimations = false;
							}
							return;
						}
					}
					else
					{
						// duration changed
						oldEndMilliseconds = operation.StartTimeMilliseconds + (int)e.OldValue;
						newEndMilliseconds = operation.StartTimeMilliseconds + (int)e.NewValue;
					}

					int minDuration = int.MinValue;
					// If the end moved earlier, the frame may shrink only to the latest end among
					// the non-ignored operations. For example, a frame starting at 100 with
					// operations ending at 400 and 250 keeps at least 300.
					if (newEndMilliseconds < oldEndMilliseconds)
					{
						var ignoredOperations = GetIgnoredOperations();
						var opsToIterate = ignoredOperations == null
							? keyFrame.Operations
							: keyFrame.Operations.Where(op => !ignoredOperations.Contains(op));
						foreach (Operation op in opsToIterate)
						{
							minDuration = System.Math.Max(minDuration, op.EndTimeMilliseconds - keyFrame.Start);
						}
					}
					else
					{
						minDuration = keyFrame.Duration;
					}

					_updatingDuration = true;
					try
					{
						// key is how far this operation ends past the frame's end. For example, a
						// 0–500 frame with an operation ending at 700 gives 200 and a proposed
						// duration of 700. The frame only grows, unless the current scene has
						// exactly one key frame, in which case it may also shrink.
						int key = operation.EndTimeMilliseconds - keyFrame.End;
						int newDuration = System.Math.Max(keyFrame.Duration + key, minDuration);
						if (newDuration > keyFrame.Duration || CurrentScene.KeyFrames.Count == 1)
						{
							keyFrame.Duration = newDuration;
						}
					}
					finally
					{
						_updatingDuration = false;
					}
				}
			}

			if (e.Property == KeyFrame.DurationProperty)
			{
				if (_updatingDuration)
					return;

				var keyFrame = (KeyFrame)sender;

				_updatingAnimations = true;
				try
				{					
					foreach (Operation op in keyFrame.Operations)
					{
						// Operations that start after the new end are pulled back to it.
						// Overrunning operations are shifted back, or, if they are longer than the
						// frame, pinned to its start and cut to its length.
						if (op.StartTimeMilliseconds > keyFrame.End)
						{
							op.StartTimeMilliseconds = keyFrame.End;
						}
						if (op.CanDefineDuration && op.EndTimeMilliseconds > keyFrame.End)
						{
							if (op.Duration <= keyFrame.Duration)
							{
								op.StartTimeMilliseconds = keyFrame.End - op.Duration;
							}
							else
							{
								op.StartTimeMilliseconds = keyFrame.Start;
								op.Duration = keyFrame.Duration;
							}
						}
					}
				}
				finally
				{
					_updatingAnimations = false;
				}
			}
			else if (e.Property == KeyFrame.StartProperty)
			{
				var keyFrame = (KeyFrame)sender;

				_updatingAnimations = true;
				try
				{
					int oldStart = (int)e.OldValue;
					int newStart = (int)e.NewValue;
					// Every operation shifts by the same delta. For example, a start change from
					// 100 to 250 moves each operation by +150.
					int deltaStart = newStart - oldStart;

					foreach (Operation op in keyFrame.Operations)
					{
						op.StartTimeMilliseconds += deltaStart;
					}
				}
				finally
				{
					_updatingAnimations = false;
				}
			}
		}

		protected abstract ISet<Operation> GetIgnoredOperations();
	}
}
