using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Messaging;
using System.Security.Principal;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.ClientCommon
{
	/// <summary>
	/// Connects to the service.
	/// </summary>
	public class ServiceConnection : IServiceConnection, IDisposable
	{
		private IpcClientChannel clientChannel;

		public ServiceConnection()
		{
			IDictionary clientProps = new Hashtable();
			// Five-second connect limit so a starting or stopping service fails fast instead of
			// hanging.
			clientProps["connectionTimeout"] = 5000; // millsceonds (could fail when service is starting/stopping)
			clientProps["secure"] = true;

			// An empty name lets several channels be registered at the same time.
			clientProps["name"] = string.Empty;

			clientChannel = new IpcClientChannel(clientProps, /*providerOpts*/ null);
			// Each instance registers its own channel; Dispose must run or channels accumulate.
			// A channel that cannot be secured (Mono's) carries no caller identity, so the caller's
			// account name goes in the logical call context, where the service's ClientIdentity
			// reads it.
			bool isSecurable = (object)clientChannel is ISecurableChannel;
			ChannelServices.RegisterChannel(clientChannel, /*ensureSecurity*/ isSecurable);
			if (!isSecurable)
				CallContext.LogicalSetData("TimesUpKidz.AccountName", WindowsIdentity.GetCurrent().Name);
			this.Service = (ITimeLimitService) Activator.GetObject(typeof(ITimeLimitService),
			                                                    "ipc://zenvelixtimelimits/timeLimitService.rem");
		}

		public ITimeLimitService Service
		{
			get; private set;
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Checks registration first so disposing twice doesn't throw on unregister.
			if (disposing && Array.IndexOf(ChannelServices.RegisteredChannels, clientChannel) >= 0)
				ChannelServices.UnregisterChannel(clientChannel);
		}
	}
}
