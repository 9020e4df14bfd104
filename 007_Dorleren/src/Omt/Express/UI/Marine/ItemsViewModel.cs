/*
 * Dialog view model that shows a header, body text, an optional hyperlink and a list of arbitrary
 * items. The injected link process is used only by OpenLinkCommand to open the hyperlink's URL,
 * and the OK command closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GalaSoft.MvvmLight.Command;

using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Express.UI.Marine
{
    public class ItemsViewModel
        : DialogViewModelBase
    {
        //-- Delegate ----------------------------------------------------------
        /// <summary>
        /// Creates an instance from the given items, header, body and link. This delegate is used to expose
        /// an instance generator to clients.
        /// </summary>
        public delegate ItemsViewModel Factory(
            IEnumerable<object> items,
            string header,
            string body,
            Hyperlink link);

        //-- Fields ------------------------------------------------------------
        private readonly ILinkProcess m_linkProcess;

        #region Properties

        public string Header { get; }

        public string Body { get; }

        public Hyperlink HyperLink { get; }
        
        public IEnumerable<object> Items { get; }

        public RelayCommand OpenLinkCommand { get; }
            
        public RelayCommand OkCommand { get; }

        #endregion

        #region Constructors

        public ItemsViewModel(
            ILinkProcess linkProcess,
            string header,
            string body,
            Hyperlink link,
            IEnumerable<object> items)
        {
            // The link process and items are required, while header, body and link may be null.
            if (linkProcess == null)
            {
                throw new ArgumentNullException(nameof(linkProcess));
            }

            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            this.m_linkProcess = linkProcess;
            
            this.Header = header;
            this.Body = body;
            this.HyperLink  = link;

            this.Items = items;
            
            this.OkCommand = new RelayCommand(this.CloseDialog);
            // When the link or its Url is null, a null string is passed to TryStart, so the link
            // process decides what happens in that case.
            this.OpenLinkCommand = new RelayCommand(() =>
            {
                this.m_linkProcess.TryStart(this.HyperLink?.Url?.ToString(), null);
            });
        }

        #endregion
    }
}
