/*
 * Result of an install call that holds an operation token and any prerequisites still outstanding;
 * a null prerequisite list counts as none.
 */
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Map;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Dlc
{
   public class InstallDlcResponse : IContinuableResult
   {
      private readonly List<Prerequisite> m_prerequisites;
      private readonly OperationToken m_token;

      /// <summary>
      /// Completion is derived, not stored: it is true exactly when the prerequisite list is empty.
      /// </summary>
      public bool IsComplete => !m_prerequisites.Any();
      public IReadOnlyList<Prerequisite> Prerequisites => m_prerequisites.AsReadOnly();
      public OperationToken Token => m_token;

      public InstallDlcResponse(OperationToken token, IEnumerable<Prerequisite> prerequisites = null)
      {
         prerequisites = prerequisites ?? Enumerable.Empty<Prerequisite>();
         m_prerequisites = prerequisites.ToList();
         m_token = token;
      }
   }
}
