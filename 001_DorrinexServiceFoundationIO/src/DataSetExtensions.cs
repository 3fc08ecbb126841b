/*
 * Turns a DataSet into XML bytes or text, or into gzip-compressed XML, and rebuilds it from such
 * buffers or files. There are two compressed layouts. The plain one is gzip over WriteXml output
 * with its schema. The older one, written by ToCompressedXml, is a 4-byte length followed by gzip
 * over XmlSerializer output. Unzip and UnzipStreamed try the plain layout first and fall back to
 * the older reader when decompression throws. The streamed readers decompress into temporary files
 * rather than into memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO.Compression;
using System.IO;

namespace Dorrinex.ServiceFoundation.IO
{
	public static class DataSetExtensions
	{
		/// <summary>
		/// Used for writing and for reading the legacy XmlSerializer form, and for decoding
		/// ToXmlFormattedBytes output into a string.
		/// </summary>
		private static readonly System.Text.Encoding XmlEncoding = System.Text.Encoding.UTF8;

		static public byte[] ToXmlFormattedBytes(this DataSet dataset)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				// WriteSchema embeds the table schema, so ReadXml can rebuild column types and not
				// only the data.
				dataset.WriteXml(ms, XmlWriteMode.WriteSchema);
				ms.Flush();
				return ms.ToArray();
			};
		}

		static public string ToUtf8EncodedXml(this DataSet dataset)
		{
            // Decodes the UTF-8 bytes that DataSet.WriteXml writes to a stream.
            return XmlEncoding.GetString(ToXmlFormattedBytes(dataset));
		}

		static public byte[] ToGZippedXmlBytes(this DataSet dataset)
		{
			using (MemoryStream compressedMemStream = new MemoryStream())
			{
                byte[] xmlBytes = dataset.ToXmlFormattedBytes();
				// leaveOpen is true so the memory stream survives disposal of the gzip stream. The
				// gzip stream must be disposed first so its final block and trailer are written.
				using (GZipStream gZipStream = new GZipStream(compressedMemStream, CompressionMode.Compress, true))
				{
                    gZipStream.Write(xmlBytes, 0, xmlBytes.Length);
				}
				return compressedMemStream.ToArray();
			}
		}

		static public DataSet FromGZipXmlBytes(byte[] zippedStreamBuffer)
		{
			using (MemoryStream original = new MemoryStream())
			{
                using (var compressedStream = new GZipStream(new MemoryStream(zippedStreamBuffer), CompressionMode.Decompress))
				{
                    compressedStream.CopyTo(original);
                    // CopyTo leaves the position at the end, so without this rewind ReadXml would
                    // see no data.
                    original.Seek(0, SeekOrigin.Begin);
                    var returnDs = new DataSet();
                    returnDs.ReadXml(original);
                    return returnDs;
				}
			}
		}

        /// <summary>
        /// Tries plain gzip first; InvalidDataException (on Mono an IOException) means the buffer
        /// is in the older layout with a 4-byte length prefix, handled by FromCompressedXml.
        /// </summary>
        public static DataSet Unzip(byte[] zippedStreamBuffer)
        {
            try
            {
                return DataSetExtensions.FromGZipXmlBytes(zippedStreamBuffer);
            }
            catch (Exception ex) when (ex is InvalidDataException || ex is IOException)
            {
                return DataSetExtensions.FromCompressedXml(zippedStreamBuffer);
            }
        }

		[Obsolete("Use ToXmlFormattedBytes or ToUtf8EncodedXml instead!")]
		static public string ToXml(this DataSet dataset)
		{
			// Commits pending row changes on the caller's DataSet before serializing, so the
			// caller's row states change.
			dataset.AcceptChanges();
			StringBuilder xmlBuilder = new StringBuilder();
			XmlSerializer serializer = new XmlSerializer(dataset.GetType());
			XmlWriter writer = XmlWriter.Create(xmlBuilder, new XmlWriterSettings() { Encoding = XmlEncoding, Indent = false });
			serializer.Serialize(writer, dataset);
			return xmlBuilder.ToString();
		}

		[Obsolete("Use GZipXmlBytes instead!")]
		static public byte[] ToCompressedXml(this DataSet dataset)
		{
			byte[] result = null;
			
			using (MemoryStream compressedMemStream = new MemoryStream())
			{
                byte[] xmlBytes = null;
                byte[] compressedBytes;
				string xmlstr = dataset.ToXml();
				xmlBytes = XmlEncoding.GetBytes(xmlstr);

				using (GZipStream gZipStream = new GZipStream(compressedMemStream, CompressionMode.Compress, true))
				{
					gZipStream.Write(xmlBytes, 0, xmlBytes.Length);
				}

				// Rewinds to read back the whole compressed buffer once the gzip stream has
				// flushed it.
				compressedMemStream.Position = 0;
				compressedBytes = new byte[compressedMemStream.Length];
				compressedMemStream.Read(compressedBytes, 0, compressedBytes.Length);
				// The result is the compressed bytes shifted right by 4, with the uncompressed XML
				// length in the first 4 bytes in BitConverter's machine byte order. A 100-byte XML
				// string gives its length in bytes 0–3 and gzip data from byte 4.
				result = new byte[compressedBytes.Length + 4];
                Buffer.BlockCopy(compressedBytes, 0, result, 4, compressedBytes.Length);
                Buffer.BlockCopy(BitConverter.GetBytes(xmlBytes.Length), 0, result, 0, 4);
			}
			return result;
		}

        [Obsolete("Use Unzip instead!")]
        static public DataSet FromCompressedXml(byte[] compressedBytes)
        {
            DataSet ds = null;

            // Works through two TemporaryFile paths: one for the gzip payload without its prefix,
            // one for the decompressed XML.
            using (var tempTargFile = new TemporaryFile())
            {
                using (var fsTarg = new FileStream(tempTargFile.FileFullName, FileMode.Create))
                {
                    var len = BitConverter.ToInt32(compressedBytes, 0);
                    // Skips the 4-byte length prefix and writes only the gzip payload.
                    fsTarg.Write(compressedBytes, 4, compressedBytes.Length - 4);
                    // Rewinds so the decompressor reads the payload from its first byte.
                    fsTarg.Position = 0;
                    using (var uncompressedFile = new TemporaryFile())
                    {
                        using (FileStream uncompFile = File.Create(uncompressedFile.FileFullName))
                        {
                            using (GZipStream gzComp = new GZipStream(fsTarg, CompressionMode.Decompress))
                            {
                                gzComp.CopyTo(uncompFile);
                            }
                        }
                        // Reads the decompressed file as UTF-8 and deserializes it with
                        // XmlSerializer, to match how ToXml and ToCompressedXml produced it.
                        using (var sr = new StreamReader(uncompressedFile.FileFullName, XmlEncoding))
                        {
                            using (XmlReader rd = XmlReader.Create(sr))
                            {
                                XmlSerializer ser = new XmlSerializer(typeof(DataSet));
                                ds = (DataSet)ser.Deserialize(rd);
                            }
                        }
                    }
                }
            }

            return ds;
        }

		public static DataSet UnzipStreamed(string contentFilePath)
		{
			using (Stream contentStream = File.Open(contentFilePath, FileMode.Open, FileAccess.Read))
			{
				try
				{
					return FromGZipXmlBytesStreamed(contentStream);
				}
				catch (Exception ex) when (ex is InvalidDataException || ex is IOException)
				{
					// The stream is still open here because FromGZipXmlBytesStreamed wraps it with
					// leaveOpen true. The fallback reader seeks to its own start position.
					return FromCompressedXmlStreamed(contentStream);
				}
			}
		}

		public static DataSet FromGZipXmlBytesStreamed(Stream contentStream)
		{
			using (TemporaryFile uncompressedTempFile = new TemporaryFile())
			{
				using (FileStream uncompFile = File.Open(uncompressedTempFile.FileFullName, FileMode.Create, FileAccess.ReadWrite))
				{
					// Seeks to the start so that a stream already read, or a retry, begins at the
					// gzip header.
					contentStream.Seek(0, SeekOrigin.Begin);
					using (var compressedStream = new GZipStream(contentStream, CompressionMode.Decompress, true))
					{
						compressedStream.CopyTo(uncompFile);
						// Rewinds the temp file so ReadXml reads it from the start.
						uncompFile.Seek(0, SeekOrigin.Begin);
					}
					var returnDs = new DataSet();
					returnDs.ReadXml(uncompFile);
					return returnDs;
				}
			}
		}

        [Obsolete("Use Unzip instead!")]
		public static DataSet FromCompressedXmlStreamed(Stream contentStream)
		{
			DataSet ds = null;

			using (var uncompressedTempFile = new TemporaryFile())
			{
				using (FileStream uncompFile = File.Open(uncompressedTempFile.FileFullName, FileMode.Create, FileAccess.ReadWrite))
				{
					// Position 4 skips the length prefix written by ToCompressedXml. The prefix
					// value itself is not read.
					contentStream.Seek(4, SeekOrigin.Begin);
					using (GZipStream gzComp = new GZipStream(contentStream, CompressionMode.Decompress, true))
					{
						gzComp.CopyTo(uncompFile);
						uncompFile.Seek(0, SeekOrigin.Begin);
					}
					// Read as UTF-8 text like FromCompressedXml: ToXml declares utf-16 but the bytes are UTF-8.
					using (XmlReader rd = XmlReader.Create(new StreamReader(uncompFile, XmlEncoding)))
					{
						XmlSerializer ser = new XmlSerializer(typeof(DataSet));
						ds = (DataSet)ser.Deserialize(rd);
					}
				}
			}

			return ds;
		}
	}
}
