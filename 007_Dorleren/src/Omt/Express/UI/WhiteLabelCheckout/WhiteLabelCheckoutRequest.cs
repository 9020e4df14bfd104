/*
 * Immutable request describing one checkout for a purchasable item. It targets either a device or
 * an account, but never both. The two public constructors each fix one target to null and pass on
 * to a private constructor, which checks every input before storing it. `Locale` is copied from
 * the country, so it always matches `Country.Locale`.
 */
using System;
using System.Collections.Generic;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.WhiteLabelCheckout;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public class WhiteLabelCheckoutRequest
    {
        public IClientDevice Device { get; }
        public IAccount Account { get; }
        public IPurchasableItem Item { get; }
        public IEnumerable<string> PromotionCodes { get; }
        /// <summary>
        /// <see cref="Dorleren.Omt.Service.WhiteLabelCheckout.IMapPackage.Locale"/>
        /// </summary>
        public string Locale { get; }
        public ICountry Country { get; }
        public WlcFlowType FlowType { get; }

        public WhiteLabelCheckoutRequest(IClientDevice device, IPurchasableItem map, IEnumerable<string> promotionCodes, ICountry country, WlcFlowType flowType) 
            : this(device, null, map, promotionCodes, country, flowType)
        {
        }

        public WhiteLabelCheckoutRequest(IAccount account, IPurchasableItem map, IEnumerable<string> promotionCodes, ICountry country, WlcFlowType flowType)
            : this(null, account, map, promotionCodes, country, flowType)
        {
        }

        private WhiteLabelCheckoutRequest(IClientDevice device, IAccount account, IPurchasableItem item, IEnumerable<string> promotionCodes, ICountry country, WlcFlowType type)
        {
            // This rejects both null and both set: for example, passing a device and a null
            // account gives false == true, which passes, while two nulls give true == true, which
            // throws.
            if((device == null) == (account == null))
            {
                throw new ArgumentException("Either device or account must not be null");
            }
            if(item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if(country == null)
            {
                throw new ArgumentNullException(nameof(country));
            }
            // The locale is checked here because it is copied into `Locale` below, and a request
            // without one is never built.
            if(country.Locale == null)
            {
                throw new ArgumentException($"{nameof(country.Locale)} can not be null");
            }

            Account = account;
            Device = device;
            Item = item;
            // Promotion codes are not checked and may be stored as null.
            PromotionCodes = promotionCodes;
            Locale = country.Locale;
            Country = country;
            FlowType = type;
        }

        /// <summary>
        /// `Unknown` is the first member and so the default value of an uninitialized flow type.
        /// </summary>
        public enum WlcFlowType
        {
            Unknown,
            Map,
            Dlc,
            Marine
        }
    }
}
