/*
 * Event data carrying one integer progress value for alert parsing, readable but fixed once
 * constructed.
 */
using System;

namespace Syrofen.Calculations.Pressure.Alerts
{
	public class AlertParsingProgressEventArgs : EventArgs
	{
		private AlertParsingProgressEventArgs(int progress)
		{
			m_progress = progress;
		}

		#region Properties
		public int Progress
		{
			get
			{
				return m_progress;
			}
		}
		#endregion

		#region Members
		private int m_progress;
		#endregion
	}
}
