/*
 * An Autofac module that registers the step view models of two wizards, update and golf, each
 * under a string key. It also keys the two wizard view models by WizardType and registers a
 * factory that picks one of them for each UpdateWizardRequest. The choice depends on whether the
 * request's device reports SupportsCourseViewUpdates. The factory returns Owned instances, so the
 * caller controls when the chosen wizard and its dependencies are released.
 */
using Autofac;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.UI.Updates.Golf;
using Dorleren.Omt.Express.UI.Updates.Map;
using Dorleren.Omt.Express.Wizard;
using System;
using Dorleren.Omt.Express.UI.OptionalMaps.Installation;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class UpdateWizardModule : Module
    {
        /// <summary>
        /// These values serve as Autofac keys that separate the two wizard view models, which share
        /// one service type.
        /// </summary>
        public enum WizardType
        {
            GolfWizard,
            UpdateWizard
        }

        protected override void Load(ContainerBuilder builder)
        {
            BuildUpdateWizardSteps(builder);
            BuildGolfWizardSteps(builder);


            // Both wizards are registered as the same service, so only the key decides which
            // concrete view model a keyed resolve returns.
            builder.RegisterType<GolfWizardViewModel>().Keyed<IWizardViewModel<ICompletable<UpdateData>>>(WizardType.GolfWizard);
            builder.RegisterType<UpdateWizardViewModel>().Keyed<IWizardViewModel<ICompletable<UpdateData>>>(WizardType.UpdateWizard);

            // The outer lambda runs when the factory itself is resolved, and it returns a delegate
            // that callers invoke later, once per request.
            builder.Register<Func<UpdateWizardRequest, Owned<IWizardViewModel<ICompletable<UpdateData>>>>>(c =>
            {
                // The context c is valid only during this resolve call, so a separately resolved
                // IComponentContext is captured for the returned delegate to use afterwards.
                var cc = c.Resolve<IComponentContext>();

                return request =>
                {
                    // The TypedParameter fills whatever constructor parameter of type
                    // UpdateWizardRequest the chosen view model declares.
                    var param = new TypedParameter(typeof(UpdateWizardRequest), request);

                    // The request and its Device must be non-null here. For example, a device
                    // reporting SupportsCourseViewUpdates as true gets GolfWizard, and any other
                    // device gets UpdateWizard.
                    if (request.Device.Capabilities.SupportsCourseViewUpdates)
                    {
                        // Owned gives the caller its own lifetime scope, and disposing it releases
                        // the view model along with everything resolved for it.
                        return cc.ResolveKeyed<Owned<IWizardViewModel<ICompletable<UpdateData>>>>(WizardType.GolfWizard, param);
                    }
                    else
                    {
                        return cc.ResolveKeyed<Owned<IWizardViewModel<ICompletable<UpdateData>>>>(WizardType.UpdateWizard, param);
                    }
                };
            });
        }

        /// <summary>
        /// Each step type is keyed by a "UpdateStep" string, and that key is the only link between
        /// a step name and its view model. Renaming a key changes what a lookup by the old string
        /// finds.
        /// </summary>
        private void BuildUpdateWizardSteps(ContainerBuilder builder)
        {
            builder.RegisterType<Software.PreparingSoftwareViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepPreparingSoftware");
            builder.RegisterType<Software.UpdateSoftwareViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepSoftwareInstall");
            builder.RegisterType<Software.RestartDeviceViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepRestart");
            builder.RegisterType<Software.FinalizingSoftwareViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepFinalizing");

            builder.RegisterType<PreparingMapsViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepPreparingMap");
            builder.RegisterType<ComputerOnlyViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepComputerOnlyInstall");
            builder.RegisterType<SdConfirmationViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepSdConfirmation");
            builder.RegisterType<Software.ActivityRemovalViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepActivityRemoval");
            builder.RegisterType<UpdateMapViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepMapInstall");
            builder.RegisterType<UniversalMapProgressViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepUniversalMapInstall");
            builder.RegisterType<InterrogatorViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepInterrogator");
            builder.RegisterType<LocaleSelectionViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepLocaleSelection");
            builder.RegisterType<SdCardUpdateViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepSdAwait");
            builder.RegisterType<InterrogatorNoOptionsViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepInterrogatorNoOptions");
            builder.RegisterType<RegionSelectionViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepRegionSelection");
            builder.RegisterType<AoemSpaceViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepAoemSpace");
            builder.RegisterType<GenericUpdateCompleteViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepAoemSoftwareInstall");
            builder.RegisterType<InterrogatorRemoveMediaViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepInterrogatorRemoveMedia");
        }

        /// <summary>
        /// The same view model types are registered again under "GolfStep" keys as separate
        /// registrations. Every key lives in the one container, so this grouping by method only
        /// organizes the code.
        /// </summary>
        private void BuildGolfWizardSteps(ContainerBuilder builder)
        {
            builder.RegisterType<Software.PreparingSoftwareViewModel>().Keyed<ICompletable<UpdateData>>("GolfStepPreparingSoftware");
            builder.RegisterType<Software.UpdateSoftwareViewModel>().Keyed<ICompletable<UpdateData>>("GolfStepSoftwareInstall");
            builder.RegisterType<Software.RestartDeviceViewModel>().Keyed<ICompletable<UpdateData>>("GolfStepRestart");
            builder.RegisterType<Software.FinalizingSoftwareViewModel>().Keyed<ICompletable<UpdateData>>("GolfStepFinalizing");

            builder.RegisterType<GolfUpdateViewModel>().Keyed<ICompletable<UpdateData>>("GolfStepMapInstall");
            builder.RegisterType<GolfPreparationViewModel>().Keyed<ICompletable<UpdateData>>("GolfStepGolfPreparation");
            builder.RegisterType<PreparingMapsViewModel>().Keyed<ICompletable<UpdateData>>("GolfStepPreparingMap");
            builder.RegisterType<GolfChooseMapViewModel>().Keyed<ICompletable<UpdateData>>("GolfStepChooseMapSelection");
            builder.RegisterType<RegionSelectionViewModel>().Keyed<ICompletable<UpdateData>>("GolfStepRegionSelection");
            builder.RegisterType<InterrogatorNoOptionsViewModel>().Keyed<ICompletable<UpdateData>>("GolfStepInterrogatorNoOptions");
            builder.RegisterType<InterrogatorRetryViewModel>().Keyed<ICompletable<UpdateData>>("UpdateStepInterrogatorRetry");
            builder.RegisterType<Software.ActivityRemovalViewModel>().Keyed<ICompletable<UpdateData>>("GolfStepActivityRemoval");

            // Universal map installs reuse the same progress view model that the update wizard
            // registers.
            builder.RegisterType<UniversalMapProgressViewModel>().Keyed<ICompletable<UpdateData>>("GolfStepUniversalMapInstall");
        }
    }
}
