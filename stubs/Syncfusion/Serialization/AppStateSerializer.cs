// Stand-in for Syncfusion.Runtime.Serialization.AppStateSerializer, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Syncfusion.Runtime.Serialization
{
	/// <summary>
	/// Keeps named values of application state (for example the docking layout) and writes them
	/// to a stream with the BinaryFormatter. Values already in a readable stream are read when the
	/// serializer is created.
	/// </summary>
	public class AppStateSerializer
	{
		private readonly Stream stream;
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();
		private bool isCorrupt;

		/// <summary>
		/// Creates a serializer over a stream. A readable stream with content is read now; if it
		/// does not hold state written by this class, the serializer starts empty and
		/// <see cref="IsCorrupt"/> is true.
		/// </summary>
		public AppStateSerializer(SerializeMode mode, object persistPath)
		{
			stream = persistPath as Stream;
			if (mode == SerializeMode.BinaryFmtStream && stream == null)
			{
				throw new ArgumentException("BinaryFmtStream needs a Stream.", "persistPath");
			}
			ReadValues();
		}

		/// <summary>
		/// True when the stream held data that could not be read as application state.
		/// </summary>
		internal bool IsCorrupt
		{
			get { return isCorrupt; }
		}

		/// <summary>
		/// Stores a value under a key (replacing any earlier value); null removes the key.
		/// </summary>
		internal void SerializeObject(string key, object value)
		{
			if (value == null)
			{
				values.Remove(key);
			}
			else
			{
				values[key] = value;
			}
		}

		/// <summary>
		/// The value stored under a key, or null.
		/// </summary>
		internal object DeserializeObject(string key)
		{
			object value;
			return values.TryGetValue(key, out value) ? value : null;
		}

		/// <summary>
		/// Writes all stored values to the stream now, replacing what the stream held.
		/// </summary>
		public void PersistNow()
		{
			if (!stream.CanWrite)
			{
				throw new InvalidOperationException("The state stream is not writable.");
			}
			if (stream.CanSeek)
			{
				stream.Position = 0;
				stream.SetLength(0);
			}
			new BinaryFormatter().Serialize(stream, values);
			stream.Flush();
		}

		private void ReadValues()
		{
			if (!stream.CanRead)
			{
				return;
			}
			if (stream.CanSeek && stream.Length - stream.Position == 0)
			{
				return;
			}
			try
			{
				Dictionary<string, object> read = new BinaryFormatter().Deserialize(stream) as Dictionary<string, object>;
				if (read == null)
				{
					isCorrupt = true;
					return;
				}
				foreach (KeyValuePair<string, object> pair in read)
				{
					values[pair.Key] = pair.Value;
				}
			}
			catch (Exception)
			{
				isCorrupt = true;
			}
		}
	}
}
