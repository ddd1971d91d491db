// Stand-in for the customer application assembly PrivaLia.Application.dll: its named filters.
using PrivaLia.Application;

namespace PrivaLia
{
	/// <summary>
	/// The application's named filters: filter name to condition.
	/// </summary>
	public class CVFilterCollection : AppFilterCollection
	{
		public override void Initialize()
		{
			Clear();
			Add("Adults", "Age >= 18");
		}
	}
}
