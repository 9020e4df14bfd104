using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.Repositories
{
    public interface IEulaServiceAgent
    {
        /// <summary>
        /// Need to call GetEulaStringsAsync first
        /// </summary>
        /// <returns>True if all eulas were accepted</returns>
        bool AcceptNewEulas(Models.UpdateGroup updateGroup);

        /// <summary>
        /// This overload takes EULA URLs directly instead of an UpdateGroup.
        /// </summary>
        bool AcceptNewEulas(IEnumerable<Uri> eulas);

        /// <param name="urls">Usually comes from UpdateGroup.EulaUrl.ToArray()</param>
        /// <returns>The downloaded HTML/Text of each EULA</returns>
        Task<List<string>> DownloadEulasAsync(List<Uri> urls);
    }
}
