/*
 * Hosts a remoting object inside a Windows service. OnStart builds a session manager, opens an IPC
 * server channel and publishes the object at timeLimitService.rem. The channel is secured with a
 * descriptor granting everyone access when the runtime supports it. Session and power events go to
 * the session manager only while the object exists. OnStop, and OnShutdown through Stop, tear
 * everything down in CloseResources, and the nulled fields make later events do nothing.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.Server;

namespace Cyvavo.TimeLimits.ServerHost
{
	public partial class TimeLimitsWindowsService : ServiceBase
	{
		TimeLimitService timeLimitService;

		ISessionManager sessionManager;

		IpcServerChannel channel;

		public TimeLimitsWindowsService()
		{
			InitializeComponent();
		}

		protected override void OnStart(string[] args)
		{
			sessionManager = new SessionManager(new TerminalServices(), new Clock());
			// allow all users (including restricted Users), login
			var aceWorldUser = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
			var aceSystemWide = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
			// A non-container, non-directory ACL with room for one entry; the single allow entry
			// below uses mask -1, which sets every access bit.
			var dacl = new DiscretionaryAcl(false, false, 1);
			// allow Service access for World (i.e. login)
			dacl.AddAccess(AccessControlType.Allow, aceWorldUser, -1, InheritanceFlags.None, PropagationFlags.None);

			// LocalSystem is the owner; no group or system ACL is given, and only the DACL-present
			// flag is set.
			var securityDescriptor = new CommonSecurityDescriptor(false, false,
				ControlFlags.DiscretionaryAclPresent,
				aceSystemWide, null, null, dacl);

			var properties = new System.Collections.Hashtable();
			properties["portName"] = "zenvelixtimelimits";
			// the server may identify, but not impersonate, the connecting User
			properties["impersonationLevel"] = "Identify";
			// do not reserve the port exclusively
			properties["exclusiveAddressUse"] = false;

			// Without descriptor support the channel is opened with default access rather than
			// failing to start.
			channel = CanSecureChannel() ? CreateSecuredChannel(properties, securityDescriptor) : new IpcServerChannel(properties, null);
			// Security is requested only when the chosen channel type implements
			// ISecurableChannel.
			ChannelServices.RegisterChannel(channel, (object)channel is ISecurableChannel);

			// Assigned last, so a non-null timeLimitService implies sessionManager is already set,
			// which the event handlers rely on.
			timeLimitService = TimeLimitService.CreateRealService(sessionManager);
			RemotingServices.Marshal(timeLimitService, "timeLimitService.rem", typeof(ITimeLimitService));
		}

		/// <summary>
		/// Mono has no IpcServerChannel constructor that takes a security descriptor, and a method
		/// naming it fails before it runs, so it stands alone.
		/// </summary>
		static bool CanSecureChannel()
		{
			return typeof(IpcServerChannel).GetConstructor(new[] { typeof(System.Collections.IDictionary), typeof(IServerChannelSinkProvider), typeof(CommonSecurityDescriptor) }) != null;
		}

		static IpcServerChannel CreateSecuredChannel(System.Collections.IDictionary properties, CommonSecurityDescriptor securityDescriptor)
		{
			return new IpcServerChannel(properties, null, securityDescriptor);
		}

		protected override void OnStop()
		{
			CloseResources();
			ExitCode = 0;
		}

		protected override void OnShutdown()
		{
			Stop();
		}

		protected override void OnSessionChange(SessionChangeDescription changeDescription)
		{
			// Events arriving before OnStart completes or after CloseResources are ignored, since
			// both fields are then null or about to be set.
			if (timeLimitService != null)
			{
				try
				{
					sessionManager.ProcessSessionChange(changeDescription.Reason, (uint)changeDescription.SessionId);
				}
				catch (Exception ex)
				{
					Log.Error("ServerHost.TimeLimitsWindowsServer.OnSessionChange : Exception\r\n{0}", ex.ToString());
					Environment.Exit(1);	// kill this process so the monitor doesn't think everything is cool
				}
			}
		}

		protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
		{
			if (timeLimitService != null)
			{
				try
				{
					sessionManager.ProcessPowerChange(powerStatus);
				}
				catch (Exception ex)
				{
					Log.Error("ServerHost.TimeLimitsWindowsServer.OnPowerEvent : Exception\r\n{0}", ex.ToString());
					Environment.Exit(1);	// kill this process so the monitor doesn't think everything is cool
				}
			}
			// The request is granted even when no object exists yet; on a forwarding failure the
			// process exits before reaching here.
			return true;
		}

		private void CloseResources()
		{
			if (timeLimitService != null)
			{
				// Disconnected before disposal so no new remote calls reach an object being torn
				// down.
				RemotingServices.Disconnect(timeLimitService);
				timeLimitService.Dispose();
				timeLimitService = null;
			}
			if (channel != null)
			{
				channel.StopListening(null);
				// UnregisterChannel throws for a channel that is not registered, so membership is
				// checked first.
				if (Array.IndexOf(ChannelServices.RegisteredChannels, channel) >= 0)
				{
					ChannelServices.UnregisterChannel(channel);
				}
				// Clearing the fields makes a second call harmless.
				channel = null;
			}
			sessionManager = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
