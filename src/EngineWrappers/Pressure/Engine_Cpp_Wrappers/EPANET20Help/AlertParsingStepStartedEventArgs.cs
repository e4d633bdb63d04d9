/*
 * Event data for the start of an alert parsing step: a fixed description plus a Cancel flag, false
 * at first, that handlers can set to ask for a stop.
 */
using System;

namespace Syrofen.Calculations.Pressure.Alerts
{
	public sealed class AlertParsingStepStartedEventArgs : EventArgs
	{
		private AlertParsingStepStartedEventArgs(string description)
		{
			m_description = description;
			m_cancel = false;
		}

		#region Properties
		public string Description
		{
			get
			{
				return m_description;
			}
		}

		public bool Cancel
		{
			get
			{
				return m_cancel;
			}

			set
			{
				m_cancel = value;
			}
		}
		#endregion

		#region Members
		private string m_description;
		private bool m_cancel;
		#endregion
	}
}
