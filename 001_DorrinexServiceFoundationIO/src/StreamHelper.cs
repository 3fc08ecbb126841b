/*
 * Compares, copies and reads whole streams in fixed-size chunks, with no state shared between
 * calls. Compare rewinds both streams and CopyStream rewinds its source, so those must be seekable
 * and are left where reading stopped; ReadFully reads from the current position without seeking.
 */
using System;
using System.Linq;
using System.IO;

namespace Dorrinex.ServiceFoundation.IO
{
    public static class StreamHelper
    {
        public static bool Compare(Stream stream1, Stream stream2)
        {
            // Two references to the same stream, including two nulls, count as equal before any
            // reading happens.
            if (ReferenceEquals(stream1, stream2))
            {
                return true;
            }

            if (stream1 == null &&  stream2 != null)
            {
                return false;
            }

            if (stream2 == null && stream1 != null)
            {
                return false;
            }

            // Streams that cannot seek are reported unequal even with identical contents, since
            // length and rewinding are needed; a length mismatch ends the check without reading.
            if (!stream1.CanSeek || !stream2.CanSeek || stream1.Length != stream2.Length)
            {
                return false;
            }

            if (stream1.CanSeek && stream2.CanSeek)
            {
                stream1.Seek(0, System.IO.SeekOrigin.Begin);
                stream2.Seek(0, System.IO.SeekOrigin.Begin);
                byte[] buffer1 =  new byte[10000];
                byte[] buffer2 = new byte[10000];
                int bytesRead1 = 0;
                int bytesRead2 = 0;

                // Reads both in 10000-byte chunks and compares counts, then bytes; the loop ends
                // when both reads return 0 together.
                do
                {
                    bytesRead1 = stream1.Read(buffer1, 0, 10000);
                    bytesRead2 = stream2.Read(buffer2, 0, 10000);
                    if (bytesRead1 != bytesRead2)
                    {
                        return false;
                    }
                    for (int i = 0; i < bytesRead1; i++)
                    {
                        if (buffer1[i] != buffer2[i])
                        {
                            return false;
                        }
                    }
                }
                while (bytesRead1 > 0);
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies one stream into another.  Seeks to position zero in the source before starting the copy.  The target is not rewound.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void CopyStream(Stream source, Stream target)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (target == null)
                throw new ArgumentNullException("target");

            // Only source is rewound, so it must support seeking; target takes the bytes from its
            // current position onward.
            source.Seek(0, System.IO.SeekOrigin.Begin);
            byte[] buffer = new Byte[4096];
            int bytesRead = 0;
            while ((bytesRead = source.Read(buffer, 0, 4096)) > 0)
            {
                target.Write(buffer, 0, bytesRead);
            }
        }
        /// <summary>
        /// Reads the entire stream and returns its contents as a byte array.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static byte[] ReadFully(Stream stream)
        {
            // Works on non-seekable streams because it only reads, from the current position until
            // Read returns 0, collecting 256000-byte chunks in a MemoryStream.
            byte[] buffer = new byte[256000];
            using (MemoryStream ms = new MemoryStream())
            {
                while (true)
                {
                    int read = stream.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                        return ms.ToArray();
                    ms.Write(buffer, 0, read);
                }
            }
        }
    }
}
