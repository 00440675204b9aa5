/*
 * Holds a URL with a status, message and last-update time in plain read-write properties that do
 * no checking.
 */
using System;

namespace LinkSubmitTool
{
	public class WorkItem
	{
		private string url;

		private WorkStatus status;

		private string message;

		private DateTime lastUpdate;

		public WorkItem()
		{
		}

		public string Url
		{
			get
			{
				return this.url;
			}
			set
			{
				this.url = value;
			}
		}

		public WorkStatus Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}

		public string Message
		{
			get
			{
				return this.message;
			}
			set
			{
				this.message = value;
			}
		}

		/// <summary>
		/// The other setters never touch this, so callers must set it; until then it is
		/// DateTime.MinValue.
		/// </summary>
		public DateTime LastUpdate
		{
			get
			{
				return this.lastUpdate;
			}
			set
			{
				this.lastUpdate = value;
			}
		}
	}
}
