/*
 * Defines the consumer side: a handler receives one message's description with its content as
 * bytes or, in the file variant, as the path of a file holding it.
 */
using Dorrinex.Service.MessageGateway.Contract;

namespace Dorrinex.WorkerService.MessageGateway.Contract
{
    public interface IMessageHandler
    {
        void HandleMessage(MessageQueueProperties queueProperties, MessageDescription description, byte[] content);

        Implementation.MessageGatewayCommandLine Configuration { get; set; }
    }

    public interface IMessageHandlerFromFile : IMessageHandler
    {
        void HandleMessage(MessageQueueProperties queueProperties, MessageDescription description, string contentFilePath);
    }
}
