// Stand-in for the Windows Runtime toast types (Windows.UI.Notifications, Windows.Data.Xml.Dom,
// Windows.Foundation.TypedEventHandler), which only Windows' own SDK contracts hold and no registry here serves.
// Only the members that the program calls. The toast XML is built with System.Xml; a notifier keeps the toasts it
// was asked to show, since there is no Windows notification centre to show them in.
using System;
using System.Collections.Generic;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}

namespace Windows.Data.Xml.Dom
{
    public class XmlDocument : System.Xml.XmlDocument
    {
        public new XmlNodeList GetElementsByTagName(string name) => new XmlNodeList(base.GetElementsByTagName(name));
    }

    public class XmlNodeList
    {
        private readonly System.Xml.XmlNodeList m_nodes;

        public XmlNodeList(System.Xml.XmlNodeList nodes) => m_nodes = nodes;

        public int Length => m_nodes.Count;

        public System.Xml.XmlNode this[int index] => m_nodes[index];
    }
}

namespace Windows.UI.Notifications
{
    using Windows.Data.Xml.Dom;
    using Windows.Foundation;

    public enum ToastTemplateType { ToastText01, ToastText02, ToastText03, ToastText04 }

    public class ToastNotification
    {
        public ToastNotification(XmlDocument content) => Content = content;

        public XmlDocument Content { get; }

        public event TypedEventHandler<ToastNotification, object> Activated;

        /// <summary>What the notification centre does when the user clicks the toast.</summary>
        public void Activate() => Activated?.Invoke(this, null);
    }

    public class ToastNotifier
    {
        public ToastNotifier(string applicationId) => ApplicationId = applicationId;

        public string ApplicationId { get; }

        public void Show(ToastNotification notification)
        {
            lock (ToastNotificationManager.Shown)
            {
                ToastNotificationManager.Shown.Add(notification);
            }
        }
    }

    public static class ToastNotificationManager
    {
        /// <summary>The toasts shown so far, oldest first.</summary>
        public static List<ToastNotification> Shown { get; } = new List<ToastNotification>();

        public static ToastNotifier CreateToastNotifier(string applicationId) => new ToastNotifier(applicationId);

        /// <summary>The template's XML with one empty text element for each line the template has.</summary>
        public static XmlDocument GetTemplateContent(ToastTemplateType type)
        {
            var lines = type == ToastTemplateType.ToastText01 ? 1 : type == ToastTemplateType.ToastText04 ? 3 : 2;
            var texts = string.Empty;
            for (var i = 1; i <= lines; i++)
            {
                texts += $"<text id=\"{i}\"></text>";
            }

            var document = new XmlDocument();
            document.LoadXml($"<toast><visual><binding template=\"{type}\">{texts}</binding></visual></toast>");
            return document;
        }
    }
}
