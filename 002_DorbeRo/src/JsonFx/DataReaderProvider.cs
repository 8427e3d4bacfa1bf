using System;
using System.Collections.Generic;

namespace JsonFx
{

	/// <summary>
	/// Default implementation for converter lookup mechanism.
	/// </summary>
	public class DataReaderProvider : IDataReaderProvider
	{
		#region Fields

		/// <summary>
		/// Keys match case-insensitively, so "Application/JSON" finds a reader registered as
		/// "application/json".
		/// </summary>
		private readonly IDictionary<string, IDataReader> ReadersByMime = new Dictionary<string, IDataReader>(StringComparer.OrdinalIgnoreCase);

		#endregion Fields

		#region Init

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="readers"></param>
		public DataReaderProvider(IEnumerable<IDataReader> readers)
		{
			// A null collection leaves the provider empty.
			if (readers != null)
			{
				foreach (IDataReader reader in readers)
				{
					// Readers without a content type are skipped. A later reader with the same
					// type replaces the earlier one.
					if (!String.IsNullOrEmpty(reader.ContentType))
						this.ReadersByMime[reader.ContentType] = reader;
				}
			}
		}

		#endregion Init

		#region IDataReaderProvider Members

		/// <summary>
		/// Find data datareader of provided content type.
		/// </summary>
		/// <param name="contentTypeHeader"></param>
		/// <returns></returns>
		public IDataReader Find(string contentTypeHeader)
		{
			// The lookup uses the type returned by DataWriterProvider.ParseMediaType rather than
			// the raw header.
			string mime = DataWriterProvider.ParseMediaType(contentTypeHeader);
			if (this.ReadersByMime.ContainsKey(mime))
				return this.ReadersByMime[mime];
			// No registered reader for the type gives null.
			return null;
		}

		#endregion IDataReaderProvider Members
	}
}
