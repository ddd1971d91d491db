using System.Windows.Forms;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.DB.Transaction;

namespace PrivaLia.AppUIWinForm.UserAdministration
{
	/// <summary>
	/// Fills a configuration sheet with a grid over one table of the forms data: its rows are fetched from the
	/// server the first time, edits are pending data, committed with the others; read-only without the
	/// sheet's modify right.
	/// </summary>
	internal static class ConfigTable
	{
		internal static void Show(Sheet sheet, string tableName)
		{
			if (sheet.Controls.Count > 0)
			{
				return;
			}
			DataEngine engine = CVEngine.Instance.DataEngine;
			if (engine.FormsDS.Tables[tableName].Rows.Count == 0)
			{
				engine.FillData(tableName, string.Empty);
			}
			sheet.Controls.Add(new DataGridView
			{
				Name = tableName,
				Dock = DockStyle.Fill,
				DataSource = engine.FormsDS.Tables[tableName],
				ReadOnly = !CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(sheet.RecordId).CanModify
			});
		}
	}
}
