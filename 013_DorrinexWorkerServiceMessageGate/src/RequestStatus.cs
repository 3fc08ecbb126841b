/*
 * Per-message outcome categories for status reports.
 */
namespace Dorrinex.WorkerService.MessageGateway.Contract
{
    public enum RequestStatus
    {
        /// <summary>
        /// This is the default (zero) value, so an unset Status reads as Success.
        /// </summary>
        Success,
        BlobError,
        OtherError
    }
}
