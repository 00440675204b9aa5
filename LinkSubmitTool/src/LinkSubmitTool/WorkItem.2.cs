using System;
using System.Runtime.CompilerServices;

namespace LinkSubmitTool
{
	/// <summary>
	/// One tracked address. Setters store values as given, with no checks and no change
	/// notification.
	/// </summary>
	public class WorkItem
	{
		private string url;

		private WorkStatus status;

		private string message;

		/// <summary>
		/// Stays DateTime.MinValue until set, while Url and Message stay null and Status holds
		/// default(WorkStatus).
		/// </summary>
		private DateTime lastUpdate;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public WorkItem()
		{
		}

		public string Url
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.url;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.url = value;
			}
		}

		public WorkStatus Status
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.status;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.status = value;
			}
		}

		public string Message
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.message;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.message = value;
			}
		}

		public DateTime LastUpdate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.lastUpdate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.lastUpdate = value;
			}
		}
	}
}
