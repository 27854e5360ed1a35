using System;

namespace DalleRex.CommonData
{
	/// <summary>
	/// A node of the host's browse tree with the time range of the data below it.
	/// </summary>
	public class BasePWObject
	{
		public string Name = "";
		public BasePWObject Parent;
		public DateTime DataStart;
		public DateTime DataEnd;
	}
}
