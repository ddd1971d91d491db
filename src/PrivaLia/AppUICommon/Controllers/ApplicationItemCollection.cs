using System;
using System.Collections.Generic;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppUICommon.Controllers
{
	/// <summary>
	/// The application catalog's items: its catalog groups and the binders the user may see.
	/// </summary>
	public class ApplicationItemCollection
	{
		private readonly List<CVCatalogGroup> catalogs = new List<CVCatalogGroup>();
		private readonly List<CVBinder> binders = new List<CVBinder>();

		/// <summary>
		/// The catalog groups, in the order they were added.
		/// </summary>
		public List<CVCatalogGroup> Catalogs
		{
			get { return catalogs; }
		}

		/// <summary>
		/// The binders, in the order they were added.
		/// </summary>
		public List<CVBinder> Binders
		{
			get { return binders; }
		}

		/// <summary>
		/// Adds a catalog group unless it is already there.
		/// </summary>
		public void AddCatalog(CVCatalogGroup catalog)
		{
			if (catalog != null && !catalogs.Contains(catalog))
			{
				catalogs.Add(catalog);
			}
		}

		/// <summary>
		/// Adds a binder unless one with its record id is already there.
		/// </summary>
		public void AddBinder(CVBinder binder)
		{
			if (binder == null)
			{
				return;
			}
			foreach (CVBinder b in binders)
			{
				if (b.RecordId == binder.RecordId)
				{
					return;
				}
			}
			binders.Add(binder);
		}

		/// <summary>
		/// The binder of that class name (as catalog groups list them), else of that name; null when none.
		/// </summary>
		public CVBinder GetBinder(string binderName)
		{
			foreach (CVBinder b in binders)
			{
				if (string.Equals(b.ClassName, binderName, StringComparison.Ordinal))
				{
					return b;
				}
			}
			foreach (CVBinder b in binders)
			{
				if (string.Equals(b.Name, binderName, StringComparison.Ordinal))
				{
					return b;
				}
			}
			return null;
		}

		/// <summary>
		/// The catalog group of that class name (as catalog groups list them), else of that name; null when none.
		/// </summary>
		public CVCatalogGroup GetCatalog(string catalogName)
		{
			foreach (CVCatalogGroup c in catalogs)
			{
				if (string.Equals(c.ClassName, catalogName, StringComparison.Ordinal))
				{
					return c;
				}
			}
			foreach (CVCatalogGroup c in catalogs)
			{
				if (string.Equals(c.Name, catalogName, StringComparison.Ordinal))
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// Removes every catalog group and binder.
		/// </summary>
		public void Clear()
		{
			catalogs.Clear();
			binders.Clear();
		}
	}
}
