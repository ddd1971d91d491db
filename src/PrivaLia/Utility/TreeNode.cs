using System;

namespace PrivaLia.Utility
{
	public class TreeNode<T>
	{
	}
}
