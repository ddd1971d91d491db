using System;
using PrivaLia.AppSpec.EventArguments;
using PrivaLia.AppSpec.Framework;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// The desktop's side of the express library: requests to show a sheet or close a binder,
	/// raised to the binder controller, the connection state, and the mapping functions offered
	/// to expressions.
	/// </summary>
	public class ExpressLibWinForm
	{
		private bool connected;
		private object mapAPI;

		/// <summary>
		/// Raised to show a sheet of a binder.
		/// </summary>
		public event EventHandler<GoToSheetEventArgs> GoToSheetEvent;

		/// <summary>
		/// Raised to close the current binder.
		/// </summary>
		public event EventHandler CloseBinderEvent;

		/// <summary>
		/// True while the desktop is connected to the application server.
		/// </summary>
		public bool Connected
		{
			get { return connected; }
		}

		/// <summary>
		/// The mapping functions offered to expressions (null when mapping is not available).
		/// </summary>
		public object MapAPI
		{
			get { return mapAPI; }
			set { mapAPI = value; }
		}

		/// <summary>
		/// Records whether the desktop is connected to the application server.
		/// </summary>
		public void SetConnectionState(bool connected)
		{
			this.connected = connected;
		}

		/// <summary>
		/// Asks for the sheet of the binder to be shown, positioned on the record whose field of
		/// the table has the value (table, field and value may be empty).
		/// </summary>
		public void GoToSheet(string binderName, string sheetName, string tableName, string fieldName, string fieldValue)
		{
			if (GoToSheetEvent != null)
			{
				GoToSheetEvent(this, new GoToSheetEventArgs(new SheetNavigation { BinderName = binderName, SheetName = sheetName,
					TableName = tableName, FieldName = fieldName, Value = fieldValue }));
			}
		}

		/// <summary>
		/// Asks for the current binder to be closed.
		/// </summary>
		public void CloseBinder()
		{
			if (CloseBinderEvent != null)
			{
				CloseBinderEvent(this, System.EventArgs.Empty);
			}
		}
	}
}
