/*
 * Holds one measurement setup: a byte index, a name and two flag arrays, created with index 0xFF,
 * an empty name and seven false flags each.
 */
using System;

namespace CT7
{
	public class MeasureConfiguration
	{
		#region Fields and Properties
		private byte m_Index;
		public byte Index { get { return m_Index; } set { m_Index = value; } }

		private string m_Name;
		public string Name { get { return m_Name; } set { m_Name = value; } }

		private bool[] m_Rx;
		public bool[] Rx { get { return m_Rx; } set { m_Rx = value; } }

		private bool[] m_Sx;
		public bool[] Sx { get { return m_Sx; } set { m_Sx = value; } }
		#endregion

		#region Constructors
		public MeasureConfiguration()
		{
			Index = 0xFF;

			Name = "";

			// The setters accept any array, including null or another length, so seven is only the
			// default.
			this.Rx = new bool[7];
			this.Sx = new bool[7];
		}
		#endregion
	}
}
