/*
 * Wizard step that pairs a unique key with a modal checkout screen and the config that screen
 * works on. The constructor rejects a blank key and a null step or config, so all three properties
 * are always set.
 */
using System;
using Dorleren.Omt.Express.Wizard;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public class WhiteLabelCheckoutStep : IKeyedStep<IModalCompletable<WhiteLabelCheckoutConfig>>
    {
        public string Key { get; }
        public IModalCompletable<WhiteLabelCheckoutConfig> Step { get; }
        public WhiteLabelCheckoutConfig Config { get; }

        public WhiteLabelCheckoutStep(string key, IModalCompletable<WhiteLabelCheckoutConfig> step, WhiteLabelCheckoutConfig config)
        {
            // Whitespace-only keys such as " " are rejected as well as null and empty ones.
            if(String.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("key must not be empty");
            }

            if(step == null)
            {
                throw new ArgumentNullException(nameof(step));
            }

            if(config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }
            
            Key = key;
            Step = step;
            Config = config;
        }
    }
}
