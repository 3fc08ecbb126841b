using System;

namespace Dorrinex.Service.MessageGateway.Contract
{
    /// <summary>
    /// Kopf einer Nachricht des Message-Gateways.
    /// </summary>
    public class MessageDescription
    {
        public string MessageId { get; set; }
    }

    /// <summary>
    /// Eigenschaften der Queue, aus der eine Nachricht kommt.
    /// </summary>
    public class MessageQueueProperties
    {
    }

    /// <summary>
    /// Wie ein Stück des Inhalts in die Datei der Nachricht geschrieben wird.
    /// </summary>
    [Flags]
    public enum FileStreamWriteMode
    {
        Create = 1,
        Append = 2,
        Close = 4
    }

    /// <summary>
    /// Ein Stück des Inhalts einer Nachricht, ab Position.
    /// </summary>
    public class MessageChunk
    {
        public MessageDescription Description { get; set; }
        public byte[] Buffer { get; set; }
        public long Position { get; set; }
        public long BytesToRead { get; set; }
        public long TotalLength { get; set; }
    }

    /// <summary>
    /// Der Dienst des Message-Gateways, über den Nachrichten stückweise laufen.
    /// </summary>
    public interface IMessageGateway
    {
        void UploadMessageStream(Guid messageId, byte[] buffer, long position, int count, FileStreamWriteMode mode);

        void CreateMessageFromStreamedContent(string queueName, MessageDescription description);

        MessageChunk DownloadMessageStream(string queueName, Guid messageId, long position, int count);
    }
}
