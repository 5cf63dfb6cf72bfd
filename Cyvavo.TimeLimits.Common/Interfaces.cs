using System;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Common
{
	/// <summary>
	/// The limit rules the service asks when it schedules a disconnect.
	/// </summary>
	public interface ICalculator
	{
		TimeSpan UntilDisconnect(ServiceState state, SecurityIdentifier securityId, DateTime signInUtc);
	}

	/// <summary>
	/// What clients call on the service, published over remoting as timeLimitService.rem.
	/// </summary>
	public interface ITimeLimitService
	{
		bool IsAlive();

		Account ClientIdentity();

		ServiceState GetState();

		void SetLimits(LimitsCollection limits);

		bool InstallLicense(ProductKey productKey);

		void SetParentOptions(ParentOptions options);

		void SetGlobalOptions(GlobalOptions options);

		void SetChildOptions(ChildOptions options);

		DateTime? DisconnectAt { get; }
	}

	/// <summary>
	/// Reads and writes one stored object.
	/// </summary>
	public interface IPersister<T>
	{
		T Open();

		void Save(T data);
	}

	public delegate T DefaultConstructor<T>();

	public interface IAccountManager
	{
		AccountDictionary GetAccounts();
	}

	public enum WhenLimitStatus
	{
		Allowed,
		Blocked
	}

	/// <summary>
	/// Same values and order as the service control manager's start types.
	/// </summary>
	public enum ServiceStartupMode
	{
		Boot,
		System,
		Automatic,
		Manual,
		Disabled
	}

	/// <summary>
	/// When the child's monitor speaks the time left. All and FiveMinuteWarning are the menu's
	/// names for the same values.
	/// </summary>
	public enum AudioReminderMode
	{
		Regularly,
		None,
		AtFiveMinuteIntervals,
		All = Regularly,
		FiveMinuteWarning = AtFiveMinuteIntervals
	}

	[Flags]
	public enum ParentMessage
	{
		Off = 0,
		Eula1 = 1
	}
}
