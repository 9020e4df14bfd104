/*
 * Builds an OperationQueue over the supplied observable concurrent queue; a null queue throws
 * ArgumentNullException before any OperationQueue is constructed.
 */
using System;
using Dorleren.Omt.Service.Util;
using JetBrains.Annotations;

namespace Dorleren.Omt.Service.Operation
{
    [UsedImplicitly]
   public class OperationQueueFactory : IOperationQueueFactory
   {
       public IOperationQueue CreateQueue(IObservableConcurrentQueue<IOperation> queue)
       {
           if (queue == null) throw new ArgumentNullException("queue");

           return new OperationQueue(queue);
       }
   }
}
