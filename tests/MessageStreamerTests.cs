/*
 * Round-trips messages through MessageStreamer against an in-memory gateway. Uploads are stored
 * per message id while every write mode is logged. Finishing an upload snapshots the bytes under
 * queue and id, and downloads return slices of them. The test checks the chunked write sequence,
 * whole reads and streamed reads into a target stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorrinex.Service.MessageGateway.Contract;
using Dorrinex.WorkerService.MessageGateway.Contract;
using Xunit;

namespace Dorrinex.Tests
{
    public class MessageStreamerTests
    {
        /// <summary>The test's own gateway: keeps uploaded chunks and created messages in memory.</summary>
        private class Gateway : IMessageGateway
        {
            private readonly Dictionary<Guid, MemoryStream> _uploads = new Dictionary<Guid, MemoryStream>();
            private readonly Dictionary<string, Tuple<MessageDescription, byte[]>> _messages = new Dictionary<string, Tuple<MessageDescription, byte[]>>();
            public readonly List<FileStreamWriteMode> Modes = new List<FileStreamWriteMode>();

            /// <summary>
            /// A Create flag or an unknown id starts a fresh stream. Each chunk is written at its
            /// own position, so chunks land correctly in any order.
            /// </summary>
            public void UploadMessageStream(Guid messageId, byte[] buffer, long position, int count, FileStreamWriteMode mode)
            {
                Modes.Add(mode);
                if (mode.HasFlag(FileStreamWriteMode.Create) || !_uploads.ContainsKey(messageId))
                    _uploads[messageId] = new MemoryStream();
                _uploads[messageId].Position = position;
                _uploads[messageId].Write(buffer, 0, count);
            }

            public void CreateMessageFromStreamedContent(string queueName, MessageDescription description)
            {
                // The key is queue name, "/" and id. The bytes are copied at this point, and a
                // message with no upload throws KeyNotFoundException.
                _messages[queueName + "/" + description.MessageId] = Tuple.Create(description, _uploads[Guid.Parse(description.MessageId)].ToArray());
            }

            public MessageChunk DownloadMessageStream(string queueName, Guid messageId, long position, int count)
            {
                var message = _messages[queueName + "/" + messageId];
                // The count is clipped to the remaining bytes: a 250000-byte message read at
                // 200000 with count 100000 yields 50000 bytes.
                var bytes = Math.Min(count, message.Item2.Length - position);
                return new MessageChunk { Description = message.Item1, Position = position, BytesToRead = bytes, TotalLength = message.Item2.Length, Buffer = message.Item2.Skip((int)position).Take((int)bytes).ToArray() };
            }
        }

        /// <summary>
        /// The byte cast wraps in unchecked context: with seed 7, index 37 gives 259, stored as 3.
        /// </summary>
        private static byte[] Content(int length, int seed) => Enumerable.Range(0, length).Select(i => (byte)(i * seed)).ToArray();

        [Fact]
        public void MessagesLargerThanAChunkGoThroughAndBackTwice()
        {
            var gateway = new Gateway();
            using (var streamer = new MessageStreamer(gateway))
            {
                var first = new MessageDescription { MessageId = Guid.NewGuid().ToString() };
                var second = new MessageDescription { MessageId = Guid.NewGuid().ToString() };
                streamer.CreateMessage("ausgang", first, Content(250000, 7));
                // A 250000-byte message takes three upload calls; only the last one carries Close
                // next to Append.
                Assert.Equal(new[] { FileStreamWriteMode.Create, FileStreamWriteMode.Append, FileStreamWriteMode.Append | FileStreamWriteMode.Close }, gateway.Modes.ToArray());
                streamer.CreateMessage("ausgang", second, Content(150001, 3));

                streamer.ReadMessage("ausgang", first.MessageId, out var description, out var content);
                // The gateway keeps the description object itself, so the streamer hands back the
                // same instance.
                Assert.Same(first, description);
                Assert.Equal(Content(250000, 7), content);
                streamer.ReadMessage("ausgang", second.MessageId, out description, out content);
                Assert.Equal(Content(150001, 3), content);

                var target = new MemoryStream();
                Assert.Equal(250000, streamer.ReadMessageStreamed("ausgang", first.MessageId, out description, target));
                Assert.Same(first, description);
                Assert.Equal(Content(250000, 7), target.ToArray());
                // After a streamed read the target stream is rewound to position 0.
                Assert.Equal(0, target.Position);
                // A MemoryStream constructed as not writable makes the streamed read throw
                // NotSupportedException.
                Assert.Throws<NotSupportedException>(() => streamer.ReadMessageStreamed("ausgang", first.MessageId, out description, new MemoryStream(new byte[1], false)));
            }
        }
    }
}
