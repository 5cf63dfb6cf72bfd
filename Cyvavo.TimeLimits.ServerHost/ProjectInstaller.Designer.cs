using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using Cyvavo.TimeLimits.Server;

namespace Cyvavo.TimeLimits.ServerHost
{
	partial class ProjectInstaller
	{
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.serviceProcessInstaller1 = new ServiceProcessInstaller();
			this.serviceInstaller1 = new ServiceInstaller();
			this.serviceTimeoutInstaller1 = new ServiceTimeoutInstaller();
			// 
			// serviceProcessInstaller1
			// 
			this.serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
			this.serviceProcessInstaller1.Password = null;
			this.serviceProcessInstaller1.Username = null;
			// 
			// serviceInstaller1
			// 
			this.serviceInstaller1.Description = "Tracks computer usage and disconnects users when time limits have been reached.";
			this.serviceInstaller1.ServiceName = "TimesUpKidz";
			this.serviceInstaller1.ServicesDependedOn = new string[] {
				"termservice",
				"rpcss",
				"eventlog"};
			this.serviceInstaller1.StartType = ServiceStartMode.Automatic;
			// 
			// ProjectInstaller
			// 
			this.Installers.AddRange(new Installer[] {
				this.serviceProcessInstaller1,
				this.serviceInstaller1,
				this.serviceTimeoutInstaller1});
		}

		private ServiceProcessInstaller serviceProcessInstaller1;
		private ServiceInstaller serviceInstaller1;
		private ServiceTimeoutInstaller serviceTimeoutInstaller1;
	}
}
