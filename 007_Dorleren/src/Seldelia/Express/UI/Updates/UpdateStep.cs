/*
 * Pairs a non-blank key with a wizard step that completes with UpdateData, so a keyed wizard can
 * look the step up. Both values are checked in the constructor and are read-only afterwards.
 */
using System;
using Dorleren.Omt.Express.Wizard;
using System.Diagnostics.CodeAnalysis;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class UpdateStep : IKeyedStep<ICompletable<UpdateData>>
    {
        private readonly string m_key;
        private readonly ICompletable<UpdateData> m_step;

        public string Key
        {
            get
            {
                return this.m_key;
            }
        }

        public ICompletable<UpdateData> Step
        {
            get
            {
                return this.m_step;
            }
        }
        public UpdateStep(string key, ICompletable<UpdateData> step)
        {
            // Null, empty and whitespace-only keys are all rejected.
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("key must not be empty");
            }

            if (step == null)
            {
                throw new ArgumentNullException(nameof(step));
            }

            this.m_key = key;
            this.m_step = step;
        }
    }

}
