/*
 * Describes one step of a wizard with a main view and a confirm view. Parameters move in and out
 * through dictionaries, and hooks run on activation and before leaving.
 */
using System;
using System.Collections.Generic;

namespace Lorrolor.Core
{
    public interface IWizardFlowStep
    {
        event EventHandler ParametersChanged;

        object MainView { get; }

        object ConfirmView { get; }

        bool Initialization(IDictionary<string, object> parameters);

        IDictionary<string, object> GetParameters();

        void SetParameters(IDictionary<string, object> parameters);

        void Activated();

        /// <summary>
        /// Returns a bool, so leaving the step can be vetoed.
        /// </summary>
        bool Deactivating();
    }
}
