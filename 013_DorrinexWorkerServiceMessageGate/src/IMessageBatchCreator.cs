/*
 * Contract for listing a queue's pending message headers, streaming one message's content and
 * reporting per-message status back in batches.
 */
using System.Collections.Generic;
using System.IO;
using Dorrinex.Service.MessageGateway.Contract;
using Dorrinex.WorkerService.Implementation;

namespace Dorrinex.WorkerService.MessageGateway.Contract
{
    public interface IMessageBatchCreator
    {
        IEnumerable<MessageDescription> GetPendingMessagesHeaders(MessageQueueProperties queueProperties);
        void SetMessageStatus(MessageQueueProperties queueProperties, IEnumerable<MessageStatusRequest> messageStatusRequests);
        Dorrinex.WorkerService.Implementation.MessageGatewayCommandLine Configuration { get; set; }
        /// <summary>
        /// Writes the content into the caller-supplied stream instead of returning it;
        /// implementations define what the long result means.
        /// </summary>
        long GetMessageContentStreamed(MessageQueueProperties queueProperties, MessageDescription description, Stream contentStream);
    }
}
