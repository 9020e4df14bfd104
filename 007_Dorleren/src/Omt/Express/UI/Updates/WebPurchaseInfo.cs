/*
 * Immutable bundle of the values a web purchase needs: login token, order id, part number, locale
 * and service address. Each value is checked when the object is built, and no invalid instance can
 * be created.
 */
using Dorleren.Omt.Express.UI.Updates.Map;
using System;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class WebPurchaseInfo
    {
        public string LoginToken { get; }
        public string OrderId { get; }
        public string PartNumber { get; }
        public string Locale { get; }

        public Uri Service { get; }


        public WebPurchaseInfo(string loginToken, string orderId, string partNumber, string locale, Uri service)
        {
            // Each string must contain a non-whitespace character. Null, empty or blank values all
            // throw ArgumentNullException naming the parameter; the checks run in parameter order,
            // so the first bad argument is the one reported.
            if (string.IsNullOrWhiteSpace(loginToken))
            {
                throw new ArgumentNullException(nameof(loginToken));
            }
            if (string.IsNullOrWhiteSpace(orderId))
            {
                throw new ArgumentNullException(nameof(orderId));
            }
            if (string.IsNullOrWhiteSpace(partNumber))
            {
                throw new ArgumentNullException(nameof(partNumber));
            }
            if (string.IsNullOrWhiteSpace(locale))
            {
                throw new ArgumentNullException(nameof(locale));
            }
            // The service Uri only has to be non-null; it may be relative or absolute.
            if (service == null)
            {
                throw new ArgumentNullException(nameof(service));
            }
            LoginToken = loginToken;
            OrderId = orderId;
            PartNumber = partNumber;
            Locale = locale;
            Service = service;
        }
    }
}
