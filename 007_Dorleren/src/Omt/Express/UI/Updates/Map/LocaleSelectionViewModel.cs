/*
 * Builds the offered locale codes from the config's locale-prompt prerequisites and preselects the
 * first one. Continue completes the step with an UpdateData that carries the chosen locale and the
 * same prerequisites it started with. Cancel aborts the step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Operation.Map;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    /// <summary>
    /// Map update step that asks which of the offered languages the map is installed in; it
    /// completes with the chosen locale, which the wizard hands on to the map update.
    /// </summary>
    public class LocaleSelectionViewModel : Completable<UpdateData>
    {
        private string m_selectedLocale;

        public LocaleSelectionViewModel(UpdateConfig config)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            // A null prerequisite list becomes an empty sequence, so the query below gives an
            // empty list instead of throwing.
            Prerequisites = config.Prerequisites ?? Enumerable.Empty<Prerequisite>();
            // Codes offered by more than one prompt appear once; prompts offering "en","fr" and
            // "en" give ["en","fr"] in first-seen order.
            Locales = Prerequisites.Where(p => p.PrerequisiteType == PrerequisiteType.Locale_Prompt)
                .SelectMany(p => p.Locales)
                .Select(l => l.LocaleCode)
                .Distinct()
                .ToList();
            // Null when no locale is offered, which leaves Continue unable to run.
            m_selectedLocale = Locales.FirstOrDefault();

            // Continue can run only while the selection has a non-whitespace value.
            ContinueCommand = new RelayCommand(
                () => OnCompleted(new UpdateData { SelectedLocale = SelectedLocale, Prerequisites = Prerequisites }),
                () => !string.IsNullOrWhiteSpace(SelectedLocale));
            CancelCommand = new RelayCommand(OnAborted);
        }

        public IEnumerable<Prerequisite> Prerequisites { get; }

        public IReadOnlyList<string> Locales { get; }

        public string SelectedLocale
        {
            get => m_selectedLocale;
            set => Set(() => SelectedLocale, ref m_selectedLocale, value);
        }

        public ICommand ContinueCommand { get; }

        public ICommand CancelCommand { get; }
    }
}
