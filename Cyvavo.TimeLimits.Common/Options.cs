using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Cyvavo.TimeLimits.Common
{
	/// <summary>
	/// One parent's settings: which messages were read, and the email address given.
	/// </summary>
	[Serializable]
	public class ParentOptions
	{
		public ParentMessage MessagesRead { get; set; }

		public string Email { get; set; }

		public bool IsMessageRead(ParentMessage message)
		{
			return (MessagesRead & message) == message;
		}
	}

	/// <summary>
	/// One child's settings for the tray monitor.
	/// </summary>
	[Serializable]
	public class ChildOptions
	{
		public AudioReminderMode AudioReminderMode { get; set; }

		public bool HideTutorial { get; set; }
	}

	/// <summary>
	/// The serialization constructor is required for a Dictionary subclass to deserialize.
	/// </summary>
	[Serializable]
	public class ChildOptionsCollection : Dictionary<SecurityIdSerializable, ChildOptions>
	{
		public ChildOptionsCollection() : base()
		{
		}

		protected ChildOptionsCollection(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>
	/// Everything the service knows, as handed to its clients.
	/// </summary>
	[Serializable]
	public class ServiceState
	{
		public LimitsCollection LimitsCollection { get; set; }

		public History History { get; set; }

		public DateTime? FirstUseOn { get; set; }

		public ParentOptionsCollection ParentOptionsCollection { get; set; }

		public ChildOptionsCollection ChildOptionsCollection { get; set; }

		public GlobalOptions GlobalOptions { get; set; }

		public ProductLicense ProductLicense { get; set; }
	}
}
