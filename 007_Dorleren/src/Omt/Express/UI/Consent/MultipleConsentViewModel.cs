/*
 * Collects several consents in one dialog. Construction starts fetching Granted-state copy for
 * every requested type, and each result becomes a ConsentItem whose Accepted flag the view
 * toggles. Continue is enabled only when at least one item exists and all items are accepted. It
 * then sends a grant for each item and closes the dialog once every request has finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Consent;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Consent
{
    public class MultipleConsentViewModel : DialogViewModelBase
    {
        private readonly IConsentService m_consentService;
        private readonly HashSet<ConsentType> m_consentTypes;
        private readonly ILinkProcess m_linkProcess;

        public ObservableCollection<ConsentItem> ConsentItems { get; }

        public ICommand ContinueCommand { get; }

        public TaskAdapter LoadTask { get; }

        public ICommand NavigateToLinkCommand { get; }

        public bool IsConsentUpdated { get; }

        public MultipleConsentViewModel(
            HashSet<ConsentType> consentTypes,
            bool isConsentUpdated,
            IConsentService consentService,
            ILinkProcess linkProcess)
        {
            m_consentService = consentService ?? throw new ArgumentNullException(nameof(consentService));
            m_consentTypes = consentTypes ?? throw new ArgumentNullException(nameof(consentTypes));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));

            IsConsentUpdated = isConsentUpdated;

            ContinueCommand = new AsyncCommand(ContinueAsync, CanContinue);
            NavigateToLinkCommand = new RelayCommand<string>(NavigateToLink);

            ConsentItems = new ObservableCollection<ConsentItem>();
            LoadTask = new TaskAdapter(LoadAsync());
        }

        private bool CanContinue(object obj)
        {
            // An empty list, for example while loading or for an empty type set, keeps Continue
            // disabled.
            if (ConsentItems == null || ConsentItems.Count <= 0)
            {
                return false;
            }

            return ConsentItems.All(i => i.Accepted);
        }

        private async Task ContinueAsync(CancellationToken token)
        {
            // Select is lazy, so the requests start only when Task.WhenAll enumerates the
            // sequence, and they then run together.
            var tasks = ConsentItems.Select(i =>
            {
                var request = new SetConsentRequest(i.ConsentType, true, i.Content, false);
                return m_consentService.SetConsentAsync(request);
            });

            // The Success flag of each response is not inspected; an exception from any request
            // propagates before CloseDialog, so the dialog stays open.
            await Task.WhenAll(tasks);

            CloseDialog();
        }

        private async Task LoadAsync()
        {
            // ToDictionary runs the selector for every type immediately, so all fetches run
            // concurrently before the first await.
            var tasks = m_consentTypes.ToDictionary(i => i, i => m_consentService.GetContentAsync(i, ConsentState.Granted));

            foreach (var kvp in tasks)
            {
                // Always await in same order that the tasks were created.
                var content = await kvp.Value;
                // Items appear one at a time; if a fetch throws, the loop stops, later items are
                // not added, and the load task faults.
                ConsentItems.Add(new ConsentItem { ConsentType = kvp.Key, Content = content });
            }
        }

        private void NavigateToLink(string url) => m_linkProcess.TryStart(url);

        public class ConsentItem
        {
            public bool Accepted { get; set; }
            public ConsentContent Content { get; set; }
            public ConsentType ConsentType { get; set; }
        }
    }
}
