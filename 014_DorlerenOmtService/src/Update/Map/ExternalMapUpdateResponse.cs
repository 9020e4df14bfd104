/*
 * Wraps one detailed map update as the result of a single-update request, and the constructor
 * rejects a null update.
 */
using System;

namespace Dorleren.Omt.Service.Update.Map {
    public class ExternalMapUpdateResponse {

        private readonly DetailedMapUpdate m_update;

        /// <summary>
        /// The requested update
        /// </summary>
        public DetailedMapUpdate Update {
            get { return m_update; }
        }

        public ExternalMapUpdateResponse(DetailedMapUpdate update) {
            // A null update throws, so Update is never null.
            if (update == null) {
                throw new ArgumentNullException("update");
            }
            m_update = update;
        }
    }
}
