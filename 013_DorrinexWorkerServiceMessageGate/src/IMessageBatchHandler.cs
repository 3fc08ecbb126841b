/*
 * Contract for handling a batch of requests from one queue; settable request properties let
 * outcomes be written back.
 */
using System.Collections.Generic;
using Dorrinex.Service.MessageGateway.Contract;

namespace Dorrinex.WorkerService.MessageGateway.Contract
{
    public interface IMessageBatchHandler
    {
        void HandleMessage(MessageQueueProperties queueProperties, IEnumerable<IMessageHandlingRequest> messageHandlingRequests);
    }
}
