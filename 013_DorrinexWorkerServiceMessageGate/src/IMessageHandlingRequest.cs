/*
 * Pairs a message description with the path of a temporary file holding its content, plus a
 * success flag and status text.
 */
using System;
using Dorrinex.Service.MessageGateway.Contract;

namespace Dorrinex.WorkerService.MessageGateway.Contract
{
    public interface IMessageHandlingRequest
    {
        MessageDescription MessageDescription { get; set; }
        String ContentTempFilePath { get; set; }
        Boolean HandledSuccessfully { get; set; }
        String StatusMessage { get; set; }

    }
}
