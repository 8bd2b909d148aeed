using System.Linq;

namespace Infragistics.Olap
{
	/// <summary>
	/// Provides some static sugar methods for DataSourceBase.
	/// </summary>
	public static class DataSourceBaseExtension
	{
		/// <summary>
		/// Serializes a data source's value state to XML so it can be saved.
		/// </summary>
		/// <param name="dataSource"></param>
		/// <returns></returns>
		public static string SaveCustomizations(this DataSourceBase dataSource)
		{
			DataSourceSnapshot snapshot = new DataSourceSnapshot();
			snapshot.GetSnapshot(dataSource);

			return snapshot.ToXmlString();
		}

		/// <summary>
		/// Serializes a data source's value state to XML so it can be saved.
		/// </summary>
		/// <param name="dataSource"></param>
		/// <param name="stream"></param>
		/// <returns></returns>
		public static void SaveCustomizations(this DataSourceBase dataSource, System.IO.Stream stream)
		{
			DataSourceSnapshot snapshot = new DataSourceSnapshot();
			snapshot.GetSnapshot(dataSource);

			snapshot.ToXmlStream(stream);
		}

		/// <summary>
		/// Loads a workspace from a saved workspace XML string.
		/// </summary>
		/// <param name="dataSource"></param>
		/// <param name="savedCustomizations"></param>
		/// <exception cref="System.ArgumentException">saveCustomizations</exception>
		public static void LoadCustomizations(this DataSourceBase dataSource, string savedCustomizations)
		{
			if (string.IsNullOrWhiteSpace(savedCustomizations))
			{
				throw new System.ArgumentException(SR.GetString("InvalidCustomizationsParameter"), "savedCustomizations");
			}

			DataSourceSnapshot snapshot = new DataSourceSnapshot();
			snapshot.LoadXmlString(savedCustomizations);
			// Restoring is started here and finishes later; this overload gives no way to learn
			// when it ends.
			snapshot.BeginRestore(dataSource);
		}

		/// <summary>
		/// Loads a workspace from a saved workspace XML string.
		/// </summary>
		/// <param name="dataSource">The data source.</param>
		/// <param name="savedCustomizations">The saved customizations.</param>
		/// <param name="callback">The user callback to execute when restoring is completed.</param>
		/// <exception cref="System.ArgumentException">savedCustomizations</exception>
		/// <exception cref="System.ArgumentNullException">callback</exception>
		public static void LoadCustomizations(this DataSourceBase dataSource, string savedCustomizations, System.Action<string> callback)
		{
			if (string.IsNullOrWhiteSpace(savedCustomizations))
			{
				throw new System.ArgumentException(SR.GetString("InvalidStringParameter"), "savedCustomizations");
			}

			if (callback == null)
			{
				throw new System.ArgumentNullException("callback");
			}

			DataSourceSnapshot snapshot = new DataSourceSnapshot();
			System.EventHandler<DataSourceSnapshotRestoreCompletedEventArgs> restoreCompleted = null;
			restoreCompleted = (s, e) =>
				{
					// The handler detaches itself before calling back, so the snapshot does not
					// keep the callback alive and a second completion cannot call it again.
					snapshot.RestoreCompleted -= restoreCompleted;
					callback(e.ErrorMessage);
				};

			// Subscribed before loading, so a restore that completes at once still reaches the
			// callback.
			snapshot.RestoreCompleted += restoreCompleted;

			snapshot.LoadXmlString(savedCustomizations);
			snapshot.BeginRestore(dataSource);
		}
		
		/// <summary>
		/// Loads a workspace from a stream.
		/// </summary>
		/// <param name="dataSource"></param>
		/// <param name="savedCustomizations"></param>
		/// <exception cref="System.ArgumentException">saveCustomizations</exception>
		public static void LoadCustomizations(this DataSourceBase dataSource, System.IO.Stream savedCustomizations)
		{
			// Length requires a seekable stream; for a stream that cannot seek it throws
			// NotSupportedException rather than the ArgumentException below.
			if (savedCustomizations == null || !savedCustomizations.CanRead || savedCustomizations.Length == 0)
			{
				throw new System.ArgumentException(SR.GetString("InvalidStreamParameter"), "savedCustomizations");
			}

			DataSourceSnapshot snapshot = new DataSourceSnapshot();
			if (savedCustomizations.Position != 0)
			{
				// Rewinds a stream that was just written to, so the XML is read from the start.
				savedCustomizations.Seek(0, System.IO.SeekOrigin.Begin);
			}
			snapshot.LoadXmlStream(savedCustomizations);
			snapshot.BeginRestore(dataSource);
		}
		
		/// <summary>
		/// Loads a workspace from a stream.
		/// </summary>
		/// <param name="dataSource">The data source.</param>
		/// <param name="savedCustomizations">The saved customizations.</param>
		/// <param name="callback">The user callback to execute when restoring is completed.</param>
		/// <exception cref="System.ArgumentException">savedCustomizations</exception>
		/// <exception cref="System.ArgumentNullException">callback</exception>
		public static void LoadCustomizations(this DataSourceBase dataSource, System.IO.Stream savedCustomizations, System.Action<string> callback)
		{
			if (savedCustomizations == null || !savedCustomizations.CanRead || savedCustomizations.Length == 0)
			{
				throw new System.ArgumentException(SR.GetString("InvalidStreamParameter"), "savedCustomizations");
			}

			if (callback == null)
			{
				throw new System.ArgumentNullException("callback");
			}

			DataSourceSnapshot snapshot = new DataSourceSnapshot();
			System.EventHandler<DataSourceSnapshotRestoreCompletedEventArgs> restoreCompleted = null;
			restoreCompleted = (s, e) =>
			{
				snapshot.RestoreCompleted -= restoreCompleted;
				callback(e.ErrorMessage);
			};

			if (savedCustomizations.Position != 0)
			{
				savedCustomizations.Seek(0, System.IO.SeekOrigin.Begin);
			}
			snapshot.RestoreCompleted += restoreCompleted;

			snapshot.LoadXmlStream(savedCustomizations);
			snapshot.BeginRestore(dataSource);
		}
	}
}
