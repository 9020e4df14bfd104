/*
 * Submits a log collection to the event service under a product key. The outcome is shown either
 * as an INotifyDataErrorInfo error on ProductKey or by setting IsSendLogsSuccessShowing.
 * SendCommand runs SendLogs, which resets the success flag, checks the key, wraps an ErrorEvent in
 * a SubmitLogsRequest and awaits SubmitLogsAsync. Errors are held in an ErrorValidations instance,
 * and its ErrorsChanged is re-raised with this view model as sender so bindings pick them up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Event;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Util;
using GalaSoft.MvvmLight;
using NLog;

namespace Dorleren.Omt.Express.UI.Settings
{
  public class SendLogsViewModel : ViewModelBase, INotifyDataErrorInfo
  {
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    private readonly IEventService m_eventService;
    private readonly ErrorValidations m_errorValidations;
    private string m_productKey = string.Empty;
    private bool m_isSendLogsSuccessShowing;

    public bool HasErrors
    {
      get { return m_errorValidations.HasErrors; }
    }

    public IEnumerable GetErrors(string propertyName)
    {
      return m_errorValidations.GetErrors(propertyName);
    }

    public string ProductKey
    {
      get { return m_productKey; }
      set
      {
        // Normalizes the input, so "  ab12 " is stored as "AB12".
        m_productKey = value.Trim().ToUpper();
        RaisePropertyChanged(() => ProductKey);
      }
    }

    public bool IsSendLogsSuccessShowing
    {
      get
      {
        return m_isSendLogsSuccessShowing;
      }
      set
      {
        Set(() => IsSendLogsSuccessShowing, ref m_isSendLogsSuccessShowing, value);
      }
    }

    public IAsyncCommand SendCommand { get; private set; }

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    public SendLogsViewModel(IEventService eventService)
    {
      if (eventService == null)
      {
        throw new ArgumentNullException("eventService");
      }

      m_eventService = eventService;
      m_errorValidations = new ErrorValidations(true);
      // Forwarding this event is what lets bound controls see errors added during SendLogs.
      m_errorValidations.ErrorsChanged += ErrorValidationsChangedHandler;

      SendCommand = new AsyncCommand(SendLogs);
    }

    private async Task SendLogs(CancellationToken token)
    {
      IsSendLogsSuccessShowing = false;
      m_errorValidations.RemoveErrors(null);

      var hasLogsToSubmit = false;

      // Because the setter trims, a key typed as spaces arrives here as "" and is rejected before
      // any service call.
      if (string.IsNullOrWhiteSpace(ProductKey))
      {
        m_errorValidations.AddError("ProductKey", Resources.ProductKeyInvalid, false);
        return;
      }

      try
      {
        var errorEvent = new ErrorEvent
        {
          ApplicationComponent = "Express",
          ApplicationVersion = AssemblyUtil.Version,
          Timestamp = DateTime.Now,
          Message = "User submited log collection",
          Culture = LocaleHelper.GetDorlerenLocale()
        };

        var request = new SubmitLogsRequest
        {
          ErrorEvent = errorEvent,
          ReferenceCode = ProductKey
        };

        // The product key is sent as the request's ReferenceCode, and the reply's HasLogsToSubmit
        // decides which outcome is shown.
        var response = await m_eventService.SubmitLogsAsync(request);
        hasLogsToSubmit = response.HasLogsToSubmit;
      }
      catch (FaultException<Service.Faults.CustomServerErrorFault> fe)
      {
        // CustomServerErrorFault is caught before the general FaultException, so it is reported as
        // an invalid key while other faults show a server error. Exceptions that are not faults
        // are not caught here and leave the command.
        Logger.Warn("SubmitLogs failed.", fe);
        m_errorValidations.AddError("ProductKey", Resources.ProductKeyInvalid, false);
        return;
      }
      catch (FaultException fe)
      {
        Logger.Warn("SubmitLogs failed.", fe);
        m_errorValidations.AddError("ProductKey", Resources.ServerError, false);
        return;
      }

      // A call that succeeds with HasLogsToSubmit false means the key was accepted but there were
      // no logs, and this is still reported as an error on ProductKey.
      if (!hasLogsToSubmit)
      {
        m_errorValidations.AddError("ProductKey", Resources.ProductKeyValidNoLogs, false);
      }
      else
      {
        IsSendLogsSuccessShowing = true;
      }
    }

    private void ErrorValidationsChangedHandler(object obj, DataErrorsChangedEventArgs args)
    {
      // Raised only when someone has subscribed. The args are passed on unchanged, keeping the
      // property name ErrorValidations supplied.
      if (ErrorsChanged != null)
      {
        ErrorsChanged(this, args);
      }
    }
  }
}
