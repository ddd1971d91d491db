// Stand-in for Syncfusion.Windows.Forms.Tools.CalculatorValue, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A number held by a calculator.
	/// </summary>
	[Serializable]
	public class CalculatorValue
	{
		private readonly double value;

		/// <summary>
		/// Wraps a number.
		/// </summary>
		public CalculatorValue(double value)
		{
			this.value = value;
		}

		/// <summary>
		/// The number.
		/// </summary>
		public double ToDouble()
		{
			return value;
		}

		/// <summary>
		/// The number written in the current culture (as double.ToString() writes it).
		/// </summary>
		public override string ToString()
		{
			return value.ToString();
		}
	}
}
