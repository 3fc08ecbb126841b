/*
 * Carries one message's outcome, as a RequestStatus plus free text, for
 * IMessageBatchCreator.SetMessageStatus batches.
 */
using System;
using Dorrinex.Service.MessageGateway.Contract;

namespace Dorrinex.WorkerService.MessageGateway.Contract
{
    public class MessageStatusRequest
    {
        public Dorrinex.Service.MessageGateway.Contract.MessageDescription MessageDescription { get; set; }
        public RequestStatus Status { get; set; }
        public String Description { get; set; }
    }
}
