using PrivaLia.AppUIWinForm;
using System;

namespace PrivaLia.AppUIWinForm.Mapping
{
	public class MapSheet : Sheet
	{
	}
}
