using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Express.UI.Updates.Golf
{
    /// <summary>
    /// The golf wizard step that waits for the golf preparation the wizard started (the PrepareGolf
    /// token in the config). When every golf map fits, it completes with all of them selected;
    /// when they do not, with none decided and the free space the device expects, so that the
    /// wizard lets the user choose.
    /// </summary>
    public class GolfPreparationViewModel : AsyncCompletable<UpdateData>, IPreparingUpdateViewModel
    {
        private readonly IOperationService m_operationService;
        private readonly UpdateConfig m_config;

        public string Title { get; }

        public string SpinnerText { get; } = Resources.WaitAMoment;

        public GolfPreparationViewModel(IOperationService operationService, UpdateConfig config)
        {
            m_operationService = operationService ?? throw new ArgumentNullException(nameof(operationService));
            m_config = config ?? throw new ArgumentNullException(nameof(config));
            if (config.Tokens == null || config.Tokens.All(x => x.Type != OperationType.PrepareGolf))
            {
                throw new ArgumentException("config must contain a golf preparation token");
            }

            Title = string.Format(Resources.StepTitleFormat, config.CurrentStepGroup + 1, config.TotalStepGroups, Resources.WizardPreparing);
            Start();
        }

        protected override async Task<UpdateData> OnRunAsync(CancellationToken token)
        {
            var prepareToken = m_config.Tokens.First(x => x.Type == OperationType.PrepareGolf);
            var result = await m_operationService.GetGolfPreparationResultAsync(new OperationRequest { Token = prepareToken });
            var data = new UpdateData { OperationToken = prepareToken, TotalExpectedFreeSpace = result.ExpectedFreeSpace };
            if (result.IsComplete)
            {
                data.SelectedGolfMaps = (m_config.Updates ?? Enumerable.Empty<Service.Update.IUpdate>()).OfType<IDeviceMapUpdate>().ToList();
                data.RejectedGolfMaps = new List<IDeviceMapUpdate>();
            }

            return data;
        }
    }
}
