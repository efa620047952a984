/*
 * Indexes data readers by content type and finds one from a Content-Type header. The constructor
 * fills a case-insensitive map once. Find reduces the header to its media type with
 * DataWriterProvider.ParseMediaType, then returns the matching reader or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SD=System.Diagnostics;


namespace JsonFx
{
    public class DataReaderProvider : IDataReaderProvider
    {
        #region Constants

        /// <summary>
        /// Keys compare by ordinal ignoring case, so "Application/JSON" and "application/json"
        /// select the same reader.
        /// </summary>
        private readonly IDictionary<string, IDataReader> ReadersByMime =
            new Dictionary<string, IDataReader>(StringComparer.OrdinalIgnoreCase);

        #endregion Constants

        #region Init

        public DataReaderProvider(IEnumerable<IDataReader> readers)
        {
            if (readers != null)
            {
                foreach (IDataReader reader in readers)
                {
                    // A reader with no content type is skipped, because Find could never reach it.
                    if (!String.IsNullOrEmpty(reader.ContentType))
                    {
                        // WARNING: will overwrite duplicate MIME types
                        this.ReadersByMime[reader.ContentType] = reader;
                    }
                }
            }
        }

                #endregion Init

                public IDataReader Find(string contentTypeHeader)
                {
                    string mediaType = DataWriterProvider.ParseMediaType(contentTypeHeader);

                    if (this.ReadersByMime.ContainsKey(mediaType))
                    {
                        return this.ReadersByMime[mediaType];
                    }

                    return null;
                }
    }
}
