/*
 * Holds one alert or alarm finding for a time step and writes it as a binary record for the
 * results hsm file. Callers build it with either constructor and may then assign the model element
 * ID and type ID through their setters. Later they call WriteToFile with a BinaryWriter positioned
 * after any earlier records. The record layout depends on SourceKey, so a reader must check the
 * flag byte before deciding whether a summary key and alert ID follow.
 */
using System;
using Syrofen.Support.Units;
using System.IO;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.Alerts
{
	#region AlertMessage
	/// <summary>
	/// This class holds members and methods for keeping track of and generating
	/// alert messages due to custom alert definitions or single element alarm definitions.
	/// </summary>
	public class AlertMessage
	{
		#region Constructors
		/// <summary>
		/// Shorter form for messages with no separate alert definition: AlertID becomes -1 and
		/// SummaryMessageKey repeats messageKey.
		/// </summary>
		public AlertMessage(NotificationLevel messageLevel, MessageKeys messageKey, string sourceKey, 
			float targetValue, float thresholdValue, 
			string targetResultName, Unit storageUnit, string standardFormatterName, int timeStepIndex)
			: this(messageLevel,messageKey,sourceKey,targetValue,thresholdValue,targetResultName,
			storageUnit,standardFormatterName,timeStepIndex,-1, messageKey)
		{}

		public AlertMessage(NotificationLevel messageLevel, MessageKeys messageKey, string sourceKey, 
			float targetValue, float thresholdValue, 
			string targetResultName, Unit storageUnit, string standardFormatterName, int timeStepIndex, 
			int alertID, MessageKeys summaryMessageKey)
		{
			m_messageLevel = messageLevel;
			m_messsageKey = messageKey;
			m_sourceKey = sourceKey;
			m_targetResultName = targetResultName;
			m_targetValue = targetValue;
			m_thresholdValue = thresholdValue;
			m_storageUnit = storageUnit;
			// Stored lowercased with the invariant culture, so "Pressure" and "PRESSURE" are
			// written as the same string; a null name throws here.
			m_standardFormatterName = standardFormatterName.ToLowerInvariant();
			m_timeStepIndex = timeStepIndex;
			m_alertID = alertID;
			m_summaryMessageKey = summaryMessageKey;
		}

		#endregion

		#region Public methods
		/// <summary>
		/// This method is called when the formatted alert message is to be written out to 
		/// the results hsm binary file. It uses a BinaryWriter object to write alert messages
		/// in binary format to the output file.
		/// </summary>
		/// <param name="writer">BinaryWriter object for writing to the results hsm binary file.</param>
		public void WriteToFile(BinaryWriter writer)
		{
			writer.Write(TimeStepIndex);
			writer.Write((byte)MessageLevel);
			writer.Write((uint)MessageKey);

			// Flag byte: 1 marks an alarm-handling error record, which leaves out the summary key
			// and alert ID; 0 is followed by those two fields, 4 bytes each.
			if (SourceKey == "AlarmMessageHandlingError")
			{
				writer.Write((byte)1);
			}
			else
			{
				writer.Write((byte)0);
				writer.Write((uint)SummaryMessageKey);
				writer.Write(AlertID);
			}

			// Only the low byte of the type ID is written, so IDs must lie in 0–255 for the reader
			// to get them back; the element ID follows as a 4-byte int.
			writer.Write((byte)ModelElementTypeID);
			writer.Write(ModelElementID);
			// BinaryWriter writes strings with a length prefix, so a matching ReadString recovers
			// them.
			writer.Write(TargetResultName);
			writer.Write((float)(TargetValue));
			writer.Write((float)(ThresholdValue));

			// The unit is stored as its index in the current UnitConversionManager, narrowed to 2
			// bytes, so the reader must map indices the same way.
			writer.Write((ushort)(UnitConversionManager.Current.UnitIndexFor(StorageUnit)));
			writer.Write(StandardFormatterName);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The message key 
		/// </summary>
		public MessageKeys MessageKey
		{
			get
			{
				return this.m_messsageKey;
			}
		}

		public string SourceKey
		{
			get
			{
				return this.m_sourceKey;
			}
		}

		public int ModelElementID
		{
			get
			{
				return this.m_modelElementId;
			}
			// Neither constructor sets this; it stays 0 until assigned, and WriteToFile writes
			// whatever value it holds at that moment.
			set
			{
				this.m_modelElementId = value;
			}
		}

		public int ModelElementTypeID
		{
			get
			{
				return this.m_modelElementTypeId;
			}
			set
			{
				this.m_modelElementTypeId = value;
			}
		}

		public string TargetResultName
		{
			get
			{
				return this.m_targetResultName;
			}
		}

		public float TargetValue
		{
			get
			{
				return this.m_targetValue;
			}
		}

		public float ThresholdValue
		{
			get
			{
				return this.m_thresholdValue;
			}
		}

		public Unit StorageUnit
		{
			get
			{
				return this.m_storageUnit;
			}
		}

		public string StandardFormatterName
		{
			get
			{
				return this.m_standardFormatterName;
			}
		}

		public NotificationLevel MessageLevel
		{
			get
			{
				return this.m_messageLevel;
			}
		}

		public int TimeStepIndex
		{
			get
			{
				return this.m_timeStepIndex;
			}
		}

		public int AlertID
		{
			get
			{
				return this.m_alertID;
			}
		}

		public MessageKeys SummaryMessageKey
		{
			get
			{
				return this.m_summaryMessageKey;
			}
		}
		#endregion

		#region Members
		private Syrofen.Support.User.MessageKeys m_messsageKey;
		private string m_sourceKey;
		private Syrofen.Support.User.NotificationLevel m_messageLevel;
		private string m_targetResultName;
		private Syrofen.Support.Units.Unit m_storageUnit;
		private float m_targetValue;
		private float m_thresholdValue;
		private string m_standardFormatterName;
		private int m_modelElementId;
		private int m_modelElementTypeId;
		private int m_timeStepIndex;
		private int m_alertID;
		private Syrofen.Support.User.MessageKeys m_summaryMessageKey;

		#endregion
	}
	#endregion
}
