/*
 * Defines a message source for a queue: it lists pending message headers, supplies each message's
 * bytes either as an array or written into a caller's stream, and records per-message success or
 * an error text. It also carries the parsed command-line options.
 */
using System.Collections.Generic;
using System.IO;
using Dorrinex.Service.MessageGateway.Contract;

namespace Dorrinex.WorkerService.MessageGateway.Contract
{
    public interface IMessageCreator
    {
        IEnumerable<MessageDescription> GetPendingMessagesHeaders(MessageQueueProperties queueProperties);

        void GetMessageContent(MessageQueueProperties queueProperties, MessageDescription description, out byte[] content);

        void SetMessageStatus(MessageQueueProperties queueProperties, MessageDescription description, bool success, string errorMessage);

        Implementation.MessageGatewayCommandLine Configuration { get; set; }

        long GetMessageContentStreamed(MessageQueueProperties queueProperties, MessageDescription description, Stream contentStream);
    }
}
