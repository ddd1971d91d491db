/*
 * Declares the calls through which engine code reaches the running application. It can prompt the
 * user for a task id, a yes/no answer or a typed value, fetch the data view context, run a named
 * search, and show a debug view of a table.
 */
using PrivaLia.DB.Core;
using System.Collections.Specialized;
using System;

namespace PrivaLia.AppEngine.Runtime
{
	public interface ICVApplication
	{
		bool PromptForTaskId(out string taskId);

		DataViewContext GetDataViewContext();

		void InvokeSearch(string searchName, StringCollection paramList, bool fireSearch, bool display, bool fetchAllRecords);

		bool PromptYesNo(string yesNoMessage, string caption);

		object PromptForValue(string dataType, string lookupTableName, string lookupFieldName, string caption);

		bool DebugContext(DataViewContext dataViewContext, string tableName, string debugMessage);
	}
}
