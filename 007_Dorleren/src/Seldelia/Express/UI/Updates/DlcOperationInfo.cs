/*
 * Tracks one running DLC operation: its task, token, update group, manifest and device. Update
 * stores all of these and watches the task through a TaskAdapter, and it raises a change on
 * OperationTask whenever the adapter reports one. Acknowledge sends the token to the DLC service
 * and then clears every field, so callers must acknowledge before the token is lost.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Updates.Map;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Operation;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class DlcOperationInfo : ObservableObject
    {
        private TaskAdapter m_operationTaskAdapter;
        private readonly IDlcService m_dlcService;

        public Task OperationTask { get; private set; }

        public OperationToken OperationToken { get; private set; }

        public UpdateGroup Updates { get; private set; }

        public MapUpdateManifestDetails Manifest { get; private set; }

        public IClientDevice Device { get; private set; }

        /// <summary>
        /// The setter moves the change subscription from the old adapter to the new one, so only
        /// the current task forwards changes and a replaced adapter stops calling back.
        /// </summary>
        private TaskAdapter OperationTaskAdapter
        {
            set
            {
                if (this.m_operationTaskAdapter != null)
                {
                    this.m_operationTaskAdapter.PropertyChanged -= this.OnTaskPropertyChanged;
                }
                this.m_operationTaskAdapter = value;
                if (this.m_operationTaskAdapter != null)
                {
                    this.m_operationTaskAdapter.PropertyChanged += this.OnTaskPropertyChanged;
                }
            }
        }

        public DlcOperationInfo(IDlcService dlcService)
        {
            if (dlcService == null)
            {
                throw new ArgumentNullException(nameof(dlcService));
            }

            m_dlcService = dlcService;
        }

        /// <summary>
        /// All properties are assigned before the change is raised, so listeners that read
        /// OperationTask see a consistent set.
        /// </summary>
        public void Update(Task operationTask, OperationToken operationToken, UpdateGroup updates, MapUpdateManifestDetails manifest, IClientDevice device)
        {
            this.OperationTaskAdapter = new TaskAdapter(operationTask);
            OperationTask = operationTask;

            OperationToken = operationToken;

            this.Updates = updates;
            this.Manifest = manifest;
            this.Device = device;

            this.RaisePropertyChanged(() => OperationTask);
        }

        public void Acknowledge()
        {
            // The acknowledgement uses the token from the last Update, so it is sent before the
            // token is reset below.
            m_dlcService.AcknowledgeOperation(new AcknowledgeRequest(this.OperationToken));

            this.OperationTaskAdapter = null;

            OperationTask = null;

            // The token goes back to its default value instead of null.
            OperationToken = default(OperationToken);

            this.Updates = null;
            this.Manifest = null;
            this.Device = null;
        }

        /// <summary>
        /// Any adapter property change is reported as a change of OperationTask.
        /// </summary>
        private void OnTaskPropertyChanged(object o, PropertyChangedEventArgs e)
        {
            this.RaisePropertyChanged(() => OperationTask);
        }
    }
}
