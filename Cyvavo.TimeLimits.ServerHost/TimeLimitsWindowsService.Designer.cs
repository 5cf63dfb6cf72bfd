namespace Cyvavo.TimeLimits.ServerHost
{
	partial class TimeLimitsWindowsService
	{
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			// 
			// TimeLimitsWindowsService
			// 
			this.CanHandlePowerEvent = true;
			this.CanHandleSessionChangeEvent = true;
			this.CanShutdown = true;
			this.ServiceName = "TimesUpKidz";
		}
	}
}
