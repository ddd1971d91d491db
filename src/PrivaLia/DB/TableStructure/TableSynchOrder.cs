using System;
using System.Collections.ObjectModel;

namespace PrivaLia.DB.TableStructure
{
	/// <summary>
	/// Table names in the order a view synchronizes them: each parent before its children.
	/// </summary>
	[Serializable]
	public class TableSynchOrder : Collection<string>
	{
	}
}
