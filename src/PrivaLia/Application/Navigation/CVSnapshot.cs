using PrivaLia.Application;
using System;

namespace PrivaLia.Application.Navigation
{
	public class CVSnapshot : CVApplicationItem
	{
	}
}
