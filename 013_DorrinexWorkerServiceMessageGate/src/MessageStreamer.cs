/*
 * Copies whole messages to and from an IMessageGateway through repeated offset-based chunk calls.
 * CreateMessage uploads a byte array and then has the gateway build the queued message from it,
 * while the two read methods download until the reported total length is reached. All three reset
 * and share the offset field, so one instance should run only one transfer at a time.
 */
using System;
using System.IO;
using Dorrinex.Service.MessageGateway.Contract;

namespace Dorrinex.WorkerService.MessageGateway.Contract
{
    /// <summary>
    /// Moves message content through the gateway in chunks of at most ChunkSize bytes, tracking the
    /// running offset of the current message in _transmittedBytes.
    /// </summary>
    public class MessageStreamer : IDisposable
    {
        private const int ChunkSize = 100000;
        private IMessageGateway _gateway;
        private long _transmittedBytes;

        public MessageStreamer(IMessageGateway gateway)
        {
            _gateway = gateway;
        }

        public void CreateMessage(string queueName, MessageDescription description, byte[] content)
        {
            Static.Trace.TraceInformation("Streaming Message with id {0}", description.MessageId);
            _transmittedBytes = 0;
            using (var stream = new MemoryStream(content))
            {
                var buffer = new byte[ChunkSize];
                do
                {
                    var bytesCount = stream.Read(buffer, 0, ChunkSize);
                    // The chunk that reaches the length gets Append|Close, even if it is also the
                    // first: 250000 bytes gives Create at 0, Append at 100000, then Append|Close
                    // with 50000 bytes at 200000; an empty array sends one zero-length
                    // Append|Close.
                    var writeMode = _transmittedBytes + bytesCount >= stream.Length
                        ? FileStreamWriteMode.Append | FileStreamWriteMode.Close
                        : _transmittedBytes == 0 ? FileStreamWriteMode.Create : FileStreamWriteMode.Append;
                    // MessageId must parse as a GUID, and only the first bytesCount bytes of the
                    // buffer are meaningful.
                    this._gateway.UploadMessageStream(Guid.Parse(description.MessageId), buffer, _transmittedBytes, bytesCount, writeMode);
                    _transmittedBytes += bytesCount;
                    Static.Trace.TraceInformation("-- {0} bytes send.", _transmittedBytes);
                } while (_transmittedBytes < content.Length);
            }

            this._gateway.CreateMessageFromStreamedContent(queueName, description);
        }

        public void ReadMessage(string queueName, string messageId, out MessageDescription description, out byte[] content)
        {
            Static.Trace.TraceInformation("Streaming Message with id {0}", messageId);
            _transmittedBytes = 0;
            description = null;
            using (var stream = new MemoryStream())
            {
                MessageChunk chunk;
                do
                {
                    // The returned chunk says how many bytes it holds, where they belong, and the
                    // total length that ends the loop.
                    chunk = _gateway.DownloadMessageStream(queueName, Guid.Parse(messageId), _transmittedBytes, ChunkSize);
                    _transmittedBytes += chunk.BytesToRead;
                    Static.Trace.TraceInformation("-- {0} bytes received.", _transmittedBytes);
                    // The description is taken only from the chunk at position 0, so it stays null
                    // otherwise.
                    if (chunk.Position == 0)
                        description = chunk.Description;
                    stream.Position = chunk.Position;
                    stream.Write(chunk.Buffer, 0, Convert.ToInt32(chunk.BytesToRead));
                } while (_transmittedBytes < chunk.TotalLength);

                // Sized from the counted bytes: chunks of 100000 and 20000 give a 120000-byte
                // array.
                content = new byte[_transmittedBytes];
                stream.Seek(0, SeekOrigin.Begin);
                stream.Read(content, 0, content.Length);
            }
        }

        public long ReadMessageStreamed(string queueName, string messageId, out MessageDescription description, Stream contentStream)
        {
            Static.Trace.TraceInformation("Streaming Message with id {0}", messageId);
            _transmittedBytes = 0;
            description = null;
            // A non-writable stream skips the transfer and reaches the NotSupportedException
            // below.
            if (contentStream.CanWrite)
            {
                var id = Guid.Parse(messageId);
                contentStream.Seek(0, SeekOrigin.Begin);
                MessageChunk chunk;
                do
                {
                    chunk = _gateway.DownloadMessageStream(queueName, id, _transmittedBytes, ChunkSize);
                    _transmittedBytes += chunk.BytesToRead;
                    Static.Trace.TraceInformation("-- {0} bytes received.", _transmittedBytes);
                    if (chunk.Position == 0)
                        description = chunk.Description;
                    contentStream.Position = chunk.Position;
                    contentStream.Write(chunk.Buffer, 0, Convert.ToInt32(chunk.BytesToRead));
                } while (_transmittedBytes < chunk.TotalLength);

                contentStream.Flush();
                // Rewound so the caller can read the content at once; the stream must therefore
                // also support seeking.
                contentStream.Seek(0, SeekOrigin.Begin);
                return _transmittedBytes;
            }

            throw new NotSupportedException("The stream must support writing to download a message");

        }

        /// <summary>
        /// Only drops the gateway reference, so transfer calls made afterwards fail on the null
        /// gateway.
        /// </summary>
        public void Dispose()
        {
            _gateway = null;
        }
    }
}
