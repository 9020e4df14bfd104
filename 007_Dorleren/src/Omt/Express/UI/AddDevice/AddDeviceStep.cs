/*
 * Pairs a non-blank string key with a Completable<bool> wizard step so the step can be looked up
 * by key. The constructor checks both arguments, and neither value can change afterwards.
 */
using System.Runtime.CompilerServices;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public class AddDeviceStep : Dorleren.Omt.Express.Wizard.IKeyedStep<Wizard.Completable<bool>>
    {
        private readonly string m_key;
        private readonly Wizard.Completable<bool> m_step;

        public string Key => m_key;

        public Wizard.Completable<bool> Step => m_step;

        public AddDeviceStep(string key, Wizard.Completable<bool> step)
        {
            // Null, empty and whitespace-only keys such as "  " all throw ArgumentException, and
            // this check runs before the step is checked.
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new System.ArgumentException("key must not be empty");
            }

            if (step is null)
            {
                throw new System.ArgumentNullException(nameof(step));
            }

            this.m_key = key;
            this.m_step = step;
        }
    }
}
