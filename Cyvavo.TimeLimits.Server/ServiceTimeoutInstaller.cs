using System;
using System.Collections.Generic;
using System.Collections;
using System.Configuration.Install;
using System.ComponentModel;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Custom installer for adjusting the service timeout
    /// </summary>
    [RunInstaller(true)]
    public class ServiceTimeoutInstaller : System.Configuration.Install.Installer
    {
        const string key = "priorServiceTimeout";

        /// <summary>
        /// Component designer container
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion

        /// <summary>
        /// Public constructor
        /// </summary>
        public ServiceTimeoutInstaller()
        {
            // This call is required by the Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Base installation runs first, then the prior timeout is recorded in the saved state so
        /// Rollback can put it back.
        /// </summary>
        public override void Install(System.Collections.IDictionary state)
        {
            base.Install(state);

            int currentValue = ServicesTimeout.GetTimeout();
            state[key] = currentValue;

            // Never lowers a larger existing timeout: 120000 stays 120000, while 30000 becomes
            // 60001. The odd 60001 lets Uninstall recognise a value this installer wrote.
            ServicesTimeout.SetTimeout(Math.Max(currentValue, 60001));
        }

        public override void Uninstall(System.Collections.IDictionary state)
        {
            base.Uninstall(state);

            // The current value goes into the state so a rolled-back uninstall can restore it.
            int currentValue = ServicesTimeout.GetTimeout();

            if (state != null)
            {
                state[key] = currentValue;
            }

            // Reset only when the value is still exactly this installer's 60001, so a timeout
            // changed since then is left alone.
            if (currentValue == 60001)
            {
                ServicesTimeout.SetTimeout(30000);
            }
        }

        /// <summary>
        /// Restores whatever value Install or Uninstall recorded under the key.
        /// </summary>
        public override void Rollback(System.Collections.IDictionary state)
        {
            base.Rollback(state);

            if (state.Contains(key))
            {
                ServicesTimeout.SetTimeout((int)state[key]);
            }
        }
    }
}
