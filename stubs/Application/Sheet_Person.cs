// Stand-in for the customer application assembly PrivaLia.Application.dll: the person sheet.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppEngine.DocumentManagement;
using PrivaLia.AppUIWinForm;
using PrivaLia.Utility;

namespace PrivaLia.AppClient
{
	/// <summary>
	/// Shows and edits one Person row; recommends the Adults search. Its documents field is viewed, added, cleared and
	/// copied through the sheet's document management controller.
	/// </summary>
	public class Sheet_Person : Sheet
	{
		public Sheet_Person()
		{
			Name = "Person";
			RecordId = 3;
			Size = new Size(432, 168);
			RecommendedSearches.Add("Adults");
			AddField("Name", "Person", "Name", 0);
			AddField("Age", "Person", "Age", 1);
			AddField("Notes", "Person", "Notes", 2);
			AddField("Documents", "Person", "Documents", 3);
			AddButton("View", 0, () => DocumentManagementController.ViewDocument(Document()));
			AddButton("Add...", 1, () =>
			{
				string[] added = DocumentManagementController.AddDocuments(null, false);
				if (added != null)
					SheetContext.DBSet("Person", "Documents", added[0]);
			});
			AddButton("Clear", 2, () => DocumentManagementController.ClearDocument(SheetContext, "Person", "Documents"));
			AddButton("Copy To...", 3, () => DocumentManagementController.CopyDocumentTo(SheetContext.DBGetStr("Person", "Documents"), null));
		}

		private void AddField(string label, string table, string field, int row)
		{
			Controls.Add(new Label { Text = label, Left = 12, Top = 16 + row * 30, Width = 80 });
			Controls.Add(new BoundTextBox(table, field) { Left = 100, Top = 12 + row * 30 });
		}

		private void AddButton(string text, int column, Action click)
		{
			Button button = new Button { Text = text, Left = 100 + column * 80, Top = 132, Width = 75 };
			button.Click += (sender, e) =>
			{
				try
				{
					click();
				}
				catch (Win32Exception ex)
				{
					// The shell could not open the document on this machine.
					MessageBox.Show(ex.Message, text);
				}
			};
			Controls.Add(button);
		}

		/// <summary>
		/// The document of the documents field as the environment's repository keeps it: by id in Stellent and
		/// Laserfiche, by image file in Fortis, else by path.
		/// </summary>
		private DocumentCV Document()
		{
			string document = SheetContext.DBGetStr("Person", "Documents");
			switch (DocumentManagementController.DocumentManagementType)
			{
				case DocumentManagementType.Stellent:
					return new DocumentStellent { ID = document };
				case DocumentManagementType.Fortis:
					return new DocumentFortis { DocFilePath = DocumentManagementController.CVDataProvider.GetFilePath(document) };
				default:
					return new DocumentCV { ID = document, Path = document };
			}
		}
	}
}
