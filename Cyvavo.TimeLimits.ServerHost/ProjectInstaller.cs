using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.Server;

namespace Cyvavo.TimeLimits.ServerHost
{
	[RunInstaller(true)]
	public partial class ProjectInstaller : Installer
	{
		public ProjectInstaller()
		{
			InitializeComponent();
			var baseDependencies = new[] { "eventlog", "rpcss" };
			var terminalDependencies = new[] { "eventlog", "rpcss", "termservice" };
			// Overrides the designer's list: on major version 6 and later termservice is not
			// depended on.
			serviceInstaller1.ServicesDependedOn = (6 <= System.Environment.OSVersion.Version.Major) ? baseDependencies : terminalDependencies;
		}

		protected override void OnAfterUninstall(IDictionary savedState)
		{
			base.OnAfterUninstall(savedState);

			//Remove the service from safe mode with network.
			ServiceControllerPlus.ConfigureSafeModeWithNetwork(serviceInstaller1.ServiceName, false);
		}

		protected override void OnAfterInstall(IDictionary savedState)
		{
			base.OnAfterInstall(savedState);
			// change startup type of disabled dependent services to manual
			try
			{
				foreach (var svcName in serviceInstaller1.ServicesDependedOn)
				{
					using (var svc = new ServiceControllerPlus(svcName))
					{
						// A disabled dependency would keep this service from starting; any failure
						// here is ignored so installation still completes.
						if (ServiceStartupMode.Disabled == svc.StartType)
							svc.StartType = ServiceStartupMode.Manual;
					}
				}
			}
			catch
			{
			}

			//Start the service: OnAfterInstall happens after all services have been installed
			try
			{
				using (var sc = new ServiceController(serviceInstaller1.ServiceName))
				{
					sc.Start();
					// A start failure or a timeout after 30 seconds is swallowed; safe mode
					// configuration below runs either way.
					sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
				}
			}
			catch
			{
			}

			//Allow the service to run in safe mode with network.
			ServiceControllerPlus.ConfigureSafeModeWithNetwork(serviceInstaller1.ServiceName, true);
		}
	}
}
