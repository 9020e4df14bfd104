/*
 * Dialog view model for a message box with a header, body and accept button. It can also have a
 * cancel button, a link action, an icon and an error code line. The static factories fill in the
 * main constructor with an empty cancel text for single-option messages. Accept closes the dialog
 * with true and cancel closes it with false, through the base class.
 */
using System;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Navigation;

public class MessageViewModel : DialogViewModelBase
{
    private readonly Action m_delegate;

    /// <summary>
    /// Both commands are created here, and the main constructor chains to this one so every
    /// instance has them.
    /// </summary>
    public MessageViewModel()
    {
        AcceptCommand = new RelayCommand(CloseDialog);
        CancelCommand = new RelayCommand(CancelDialog);
    }

    public Uri IconSource { get; }
    public string Header { get; init; }
    public string Body { get; init; }
    public string CancelText { get; init; }
    public string AcceptText { get; init; }
    public string LinkText { get; }
    public string ErrorCodeMessage { get; }
    public bool IsLinkTrimmed { get; }
    /// <summary>
    /// The close button shows only when cancel text is non-blank. The single-option factories pass
    /// an empty string, so it is hidden.
    /// </summary>
    public bool ShowClose => !string.IsNullOrWhiteSpace(CancelText);
    public RelayCommand AcceptCommand { get; }
    public RelayCommand CancelCommand { get; }
    /// <summary>
    /// Stays null unless a link delegate is given.
    /// </summary>
    public RelayCommand LinkCommand { get; private set; }
    /// <summary>
    /// Static, so it affects every error message created after it is set.
    /// </summary>
    public static bool ShowFullError { get; set; }
    public string SubHeader { get; init; }

    public static MessageViewModel CreateSingleOptionMessage(string title, string body, string acceptText) => new(title, body, acceptText, string.Empty, null, null, false);

    public static MessageViewModel CreateSingleOptionMessageWithIcon(string title, string body, string acceptText, string iconSourceUrl) => new(title, body, acceptText, string.Empty, null, null, false, iconSourceUrl);

    public static MessageViewModel CreateMultiOptionMessage(string title, string body, string acceptText, string cancelText) => new(title, body, acceptText, cancelText, null, null, false);

    public static MessageViewModel CreateMultiOptionMessageWithIcon(string title, string body, string acceptText, string cancelText, string iconSourceUrl) => new(title, body, acceptText, cancelText, null, null, false, iconSourceUrl);

    public static MessageViewModel CreateSingleOptionMessage(string title, string body, string acceptText, string linkText, Action linkDelegate) => new(title, body, acceptText, string.Empty, linkText, linkDelegate, false);

    public static MessageViewModel CreateSingleOptionMessageWithIcon(string title, string body, string acceptText, string linkText, Action linkDelegate, string iconSourceUrl) => new(title, body, acceptText, string.Empty, linkText, linkDelegate, false, iconSourceUrl);

    public static MessageViewModel CreateMultiOptionMessage(string title, string body, string acceptText, string cancelText, string linkText, Action linkDelegate, bool isLinkTrimmed = false) => new(title, body, acceptText, cancelText, linkText, linkDelegate, isLinkTrimmed);

    public static MessageViewModel CreateMultiOptionMessageWithIcon(string title, string body, string acceptText, string cancelText, string linkText, Action linkDelegate, string iconSourceUrl, bool isLinkTrimmed = false) => new(title, body, acceptText, cancelText, linkText, linkDelegate, isLinkTrimmed, iconSourceUrl);

    /// <summary>
    /// With ShowFullError set, an enum ErrorKind with member Timeout = 3 is shown as "ErrorKind:
    /// Timeout". Otherwise the "d" format gives "ErrorKind: 3".
    /// </summary>
    public static MessageViewModel CreateErrorCodeMessage(string title, string body, Enum error, string acceptText) => new(
        title,
        body,
        acceptText,
        string.Empty,
        null,
        null,
        errorCodeMessage: ShowFullError
            ? $"{error.GetType().Name}: {error}"
            : $"{error.GetType().Name}: {error:d}",
        isLinkTrimmed: false);

    public MessageViewModel(string header, string body, string acceptText, string cancelText, string linkText,
                            Action linkDelegate, bool isLinkTrimmed,
                            string iconSourceUrl = null, string errorCodeMessage = null)
        : this()
    {
        // Only the accept text is required; header, body and the other texts may be null or empty.
        if (string.IsNullOrWhiteSpace(acceptText))
            throw new ArgumentException("acceptText cannot be empty");

        AcceptText = acceptText;
        Header = header;
        Body = body;
        CancelText = cancelText;
        LinkText = linkText;
        IsLinkTrimmed = isLinkTrimmed;
        ErrorCodeMessage = errorCodeMessage;
        // A null, relative or malformed icon URL leaves IconSource null instead of throwing.
        Uri.TryCreate(iconSourceUrl, UriKind.Absolute, out Uri iconSource);
        IconSource = iconSource;

        m_delegate = linkDelegate;
        if (linkDelegate != null)
            LinkCommand = new RelayCommand(m_delegate);
    }
}
