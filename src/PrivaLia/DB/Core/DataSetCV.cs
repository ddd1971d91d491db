using System;

namespace PrivaLia.DB.Core
{
	public class DataSetCV : System.Data.DataSet
	{
	}
}
