/*
 * Abstracts building an operation queue around an observable concurrent queue of operations.
 */
using Dorleren.Omt.Service.Util;

namespace Dorleren.Omt.Service.Operation
{
    public interface IOperationQueueFactory
    {
        IOperationQueue CreateQueue(IObservableConcurrentQueue<IOperation> queue);
    }
}
