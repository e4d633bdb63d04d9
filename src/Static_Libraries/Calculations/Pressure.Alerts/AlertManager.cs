using System;
using Syrofen.Support.User;
using System.IO;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Support.User.Exceptions;
using System.Collections.Generic;

namespace Syrofen.Calculations.Pressure.Alerts
{
	#region AlertManager
	/// <summary>
	/// Loads single-element alarm and alert definitions, checks them against engine results per
	/// time step, and writes the found messages with validation warnings to the hsm file. Open must
	/// run before the check and save methods, since it assigns the adapter, results provider and
	/// warning list.
	/// </summary>
	public class AlertManager : EngineValidater
	{
		#region Constructors
		/// <summary>
		/// Constructs an instance of this class
		/// </summary>
		/// <param name="engineInput">NumericalEngineInput object containing the EPANET parameters</param>
		public AlertManager(INumericalEngineInput engineInput) : base(engineInput)
		{
			// Read once here and handed to the results provider in Open, so a change to the option
			// after construction is not picked up.
			m_calculationType = (CalculationType)EngineInput.GetCalculationOptionsValue(
				"EpaNetEngine", "CalculationType");
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// The method to load alarm data from the database, where the database 
		/// objects to hold these data are passed as the parameters.
		/// </summary>
		/// <param name="domainDataSet">The database object which alarm data are from.</param>
		/// <param name="engineLoadFeedback">The object receiving feedbacks when loading data from database.</param>
		/// <param name="engineAdapter">The object passing and receiving data to/from the Epanet2Help.dll</param>
		/// <param name="alertMessageFileName">The name of the hsm binary file to be saved.</param>
		/// <param name="validating">Specifies whether the parsing is for validation or extended period simulation.</param>
		public bool Open(IDomainDataSet domainDataSet, IEngineLoadFeedback engineLoadFeedback, EngineAdapter engineAdapter,
						string alertMessageFileName, bool validating)
		{
			this.m_domainDataSet = domainDataSet;
			this.m_engineAdapter = engineAdapter;
			this.m_alertMessageFileName = alertMessageFileName;
			this.m_engineLoadFeedback = engineLoadFeedback;
			this.m_pressureEngineResultsProvider = new PressureEngineResultsProvider(engineAdapter, this.CalculationType);
			// Message count restarts at zero on every Open.
			this.m_messageCount = 0;

			ArrayList arrFatalErrorNotifications = new ArrayList();
			//Alerts do not need to load any notifications from previous calculation is all.
			this.m_masterWarningUserNotifications = new ArrayList();

			// A fatal error thrown by the single-element loader skips the alert loader and
			// ProcessUserNotifications; the notifications are collected below instead of
			// propagating.
			try
			{
				//single-element alarms
				LoadSingleElementAlarmDefinitions(validating);

				//Scada Alert messages
				LoadAlertDefinitions(validating);

				base.ProcessUserNotifications(true);
			}
			catch (EngineFatalErrorException e)
			{
				ArrayList tmpUserNotifications = new ArrayList();
				for (int i = 0; i <= (e.UserNotifications.GetUpperBound(0)); i++)
				{
					tmpUserNotifications.Add(e.UserNotifications[i]);
				}
				arrFatalErrorNotifications.AddRange(tmpUserNotifications);
			}
			catch (EngineWarningsException e)
			{
				// Warnings are kept in the master list; they are written to the hsm file later
				// unless validating turns them into a fatal error below.
				ArrayList tmpUserNotifications = new ArrayList();
				for (int i = 0; i <= (e.UserNotifications.GetUpperBound(0)); i++)
				{
					MasterWarningUserNotifications.Add(e.UserNotifications[i]);
				}
				MasterWarningUserNotifications.AddRange(tmpUserNotifications);
			}

			// Validation treats any warning as fatal. The thrown exception lists fatal errors
			// first, then warnings. Otherwise the method returns true; it never returns false.
			if (arrFatalErrorNotifications.Count > 0 || ((validating == true) && (MasterWarningUserNotifications.Count > 0)))
			{
				arrFatalErrorNotifications.AddRange(MasterWarningUserNotifications);
				throw new EngineFatalErrorException((IUserNotification[])arrFatalErrorNotifications.ToArray(typeof(IUserNotification)));
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Checks the alarm and alert definitions against the engine results of a single
		/// time step and records the alert messages found.
		/// </summary>
		/// <param name="timeStepIndex">Index of the time step to check.</param>
		public List<AlertMessage> CheckForHydraulicAlerts(int timeStepIndex)
		{
			// Alarms are checked before alert definitions, so their messages come first within a
			// time step.
			List<AlertMessage> alertsList = new List<AlertMessage>(5);

			for (int i = 0; i < this.SingleElementAlarmDefinitions.Count; i++)
			{
				AlertMessage alertMessage = this.SingleElementAlarmDefinitions[i].CheckForEngineAlarm(timeStepIndex);
				if (alertMessage != null)
				{
					alertsList.Add(alertMessage);					
				}
			}

			for (int i = 0; i < AlertDefinitions.Count; i++)
			{
				AlertMessage[] alertsForSingleAlertDefinition = AlertDefinitions[i].CheckForEngineAlerts(timeStepIndex);
				if (alertsForSingleAlertDefinition != null)
				{
					alertsList.AddRange(alertsForSingleAlertDefinition);					
				}
			}

			// A time step gets an entry in AlertMessageList only when it has at least one message.
			if (alertsList.Count > 0)
			{
				AddAlertMessageList(alertsList, timeStepIndex);				
			}

			return alertsList;
		}

		/// <summary>
		/// Checks the alarm and alert definitions against the hydraulic results
		/// of every time step, reporting the parsing progress.
		/// </summary>
		/// <param name="simulationStartTimeInSeconds">Start time of the simulation in seconds.</param>
		/// <param name="timeStepsInSecondstimeStepCount">Times of the time steps in seconds.</param>
		public void CheckForHydraulicResultsAlerts(int simulationStartTimeInSeconds, List<int> timeStepsInSecondstimeStepCount)
		{
			// Progress advances exactly once per time step; the count set here must equal the
			// number of UpdateEngineLoadFeedback calls below.
			InitializeAlertsParsing(timeStepsInSecondstimeStepCount.Count);

			for (int i = 0; i < timeStepsInSecondstimeStepCount.Count; i++)
			{
				// Displayed time is the step time offset by the simulation start, e.g. a step at
				// 3600 s with a start of 21600 s shows 25200 s as hours, minutes and seconds.
				string displayMessage = Syrofen.Support.Support.TextManager.Current
					["idaho.format.SimulationProgressFormat", new string[] { 
						Syrofen.Support.Support.TextManager.Current["hcp.info.ParsingHydraulicResultsForAlerts"], 
						StringLibrary.ConvertSecondsToHourMinuteSecondString(
						(timeStepsInSecondstimeStepCount[i] + simulationStartTimeInSeconds))}];

				// Flags the final index so IncrementLoadingProgress can verify every step was
				// counted. A user cancel throws here, before any checks for this step run.
				UpdateEngineLoadFeedback(displayMessage, i >= ((timeStepsInSecondstimeStepCount.Count - 1)));

				for (int def = 0; def < this.SingleElementAlarmDefinitions.Count; def++)
				{
					// The loop index doubles as the time step index and as the AlertMessageList
					// key.
					AlertMessage alertMessage = this.SingleElementAlarmDefinitions[def].CheckForAlarm(ScenarioID, i);
					if (alertMessage != null)
					{
						AddAlertMessageList(alertMessage, i);
					}
				}

				for (int def = 0; def < AlertDefinitions.Count; def++)
				{
					List<AlertMessage> alertsForSingleAlertDefinition =
						AlertDefinitions[def].CheckForAlerts(ScenarioID, i);
					if (alertsForSingleAlertDefinition != null && alertsForSingleAlertDefinition.Count > 0)
					{
						AddAlertMessageList(alertsForSingleAlertDefinition, i);
					}
				}
			}
		}

		/// <summary>
		/// Takes the validation warnings and the alert messages contained in the
		/// AlertMessageList and writes them out to the binary hsm file.
		/// </summary>
		/// <param name="timeStepCount">time step count of the unreported hydraulic solution result.</param>
		public void SaveAlertMessages(int timeStepCount)
		{
			// With no warnings and no messages the file is neither created nor truncated, so an
			// existing file at that path is left unchanged.
			if (MasterWarningUserNotifications.Count == 0 && AlertMessageCount == 0)
			{
				return;
			}

			// FileMode.Create overwrites any existing file.
			FileStream fs = new FileStream(AlertMessageFileName, FileMode.Create);
			BinaryWriter binaryWriter = new BinaryWriter(fs);

			//Alert Message formatter version
			int alertFormatMessageVersion = 1;
			int alertCountPlacemarker = 0;
			// Layout: int version, int warning count, 13-byte warning records, int alert count,
			// then alert records ordered by time step.
			binaryWriter.Write(alertFormatMessageVersion);

			//master warning notification count
			binaryWriter.Write(MasterWarningUserNotifications.Count);

			// Byte offset of the alert count: two 4-byte ints precede the warning records.
			int messageCountOffset = 8;
			for (int i = 0; i < MasterWarningUserNotifications.Count; i++)
			{
				WriteValidationUserNotification(binaryWriter, i);
			}

			// Each warning record is assumed to take 13 bytes; keep this in step with
			// WriteValidationUserNotification. E.g. 2 warnings put the alert count at 8 + 26 = 34.
			messageCountOffset += MasterWarningUserNotifications.Count * 13;

			binaryWriter.Write(AlertMessageCount);

			// Only keys 0 to timeStepCount - 1 are written; messages stored under later indices
			// are left out.
			for (int i = 0; i < timeStepCount; i++)
			{
				if (AlertMessageList.ContainsKey(i))
				{
					foreach (AlertMessage alertMsg in (List<AlertMessage>)(AlertMessageList[i]))
					{
						alertMsg.WriteToFile(binaryWriter);
						alertCountPlacemarker++;
					}
				}
			}

			//write out the actual number of messages written to file.
			if (alertCountPlacemarker != AlertMessageCount)
			{
				// Patches the count written in advance when some messages fell outside the time
				// step range.
				binaryWriter.Seek(messageCountOffset, SeekOrigin.Begin);
				binaryWriter.Write(alertCountPlacemarker);
			}

			binaryWriter.Flush();
			binaryWriter.Close();
			fs.Close();
		}
		#endregion

		#region Properties
		/// <summary>
		/// The alert messages found while checking the results, where the keys are
		/// time step indices (integers) and the values are lists of AlertMessage objects to be
		/// written to the binary hsm file.
		/// </summary>
		public Hashtable AlertMessageList
		{
			get
			{
				// Created lazily; keys are boxed int time step indices and values are
				// List<AlertMessage>.
				if (this.m_alertMessageList == null)
				{
					this.m_alertMessageList = new Hashtable(24);
				}

				return this.m_alertMessageList;
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// The method to load the single element active alarm data from the database.
		/// </summary>
		/// <param name="validating">Specifies whether the parsing is for validation.</param>
		/// <returns>A boolean value indicating whether the operation is successful.</returns>
		private bool LoadSingleElementAlarmDefinitions(bool validating)
		{
			// Only SCADA elements with an active alarm, a valid target and a usable attribute
			// become definitions, so the list can be shorter than these ids.
			HmIDCollection alarmIds = EngineInput.GetElementIDs(ModelingElementType.ModelingElement,
																			   (int)DomainElementType.Scada);

			// Leaves the definition list unassigned; the SingleElementAlarmDefinitions property
			// then supplies an empty list.
			if (alarmIds.Count == 0)
			{
				return true;
			}

			#region Single element Alarm Related Fields to be Read
			//Get all the necessary fields for the collection
			IAlternativeRecordDataReader reader = EngineInput.GetDomainElementDataReader("Scada",
				"ScadaElement", "ActiveAlarms", "Scada_AlarmHigh", "Scada_AlarmHighHigh",
				"Scada_AlarmLow", "Scada_AlarmLowLow", "Scada_TargetElement",
				"TargetAttribute", "Scada_TargetElementStorageUnit");

			IHmIDToObjectDictionary activeAlarms =
				(IHmIDToObjectDictionary)reader.GetValues("ActiveAlarms");
			IHmIDToDoubleDictionary alarmHigh =
				(IHmIDToDoubleDictionary)reader.GetValues("Scada_AlarmHigh");
			IHmIDToDoubleDictionary alarmHighHigh =
				(IHmIDToDoubleDictionary)reader.GetValues("Scada_AlarmHighHigh");
			IHmIDToDoubleDictionary alarmLow =
				(IHmIDToDoubleDictionary)reader.GetValues("Scada_AlarmLow");
			IHmIDToDoubleDictionary alarmLowLow =
				(IHmIDToDoubleDictionary)reader.GetValues("Scada_AlarmLowLow");


			IHmIDToObjectDictionary alarmTargetHotElementIDs =
				(IHmIDToObjectDictionary)reader.GetValues("Scada_TargetElement");
			IHmIDToObjectDictionary alarmTargetAttributeIDs =
				((IHmIDToObjectDictionary)(reader.GetValues("TargetAttribute")));
			IHmIDToObjectDictionary arlarmUnits =
				(IHmIDToObjectDictionary)reader.GetValues("Scada_TargetElementStorageUnit");
			#endregion

			m_singleElementAlarmDefinitions = new List<SingleElementAlarmDefinition>(alarmIds.Count);

			//Loop through all the active alarms.
			for (int count = 0; count < alarmIds.Count; count++)
			{
				int alarmId = alarmIds[count];

				if ((ActiveAlarmsEnum)activeAlarms[alarmId] == ActiveAlarmsEnum.NoAlarmActive)
				{
					continue;
					//This Alert Definition is not active.
				}

				ActiveAlarmsEnum alarmType = (ActiveAlarmsEnum)activeAlarms[alarmId];
				// Thresholds not required by the active alarm type stay NaN.
				double alarmLowThresholdValue = double.NaN;
				double alarmLowLowThresholdValue = double.NaN;
				double alarmHighThresholdValue = double.NaN;
				double alarmHighHighThresholdValue = double.NaN;

				// Low is read for Low, LowAndHigh and All; high for High, LowAndHigh and All;
				// low-low and high-high only for All.
				switch (alarmType)
				{
					//Low active alarm required low alarm setting.
					case ActiveAlarmsEnum.LowAlarmActive:
					case ActiveAlarmsEnum.LowAndHighAlarmsActive:
					case ActiveAlarmsEnum.AllAlarmsActive:
						{
							alarmLowThresholdValue = alarmLow[alarmId];
							break;
						}
					default: { break; }
				}

				//High active alarm required high alarm setting.
				if (alarmType == ActiveAlarmsEnum.HighAlarmActive ||
					alarmType == ActiveAlarmsEnum.LowAndHighAlarmsActive ||
					alarmType == ActiveAlarmsEnum.AllAlarmsActive)
				{
					alarmHighThresholdValue = alarmHigh[alarmId];
				}

				//High, Low, HIGH HIGH and LOW LOW alarm all active, required the LOW LOW and HIGH HIGH values as well
				if (alarmType == ActiveAlarmsEnum.AllAlarmsActive)
				{
					alarmLowLowThresholdValue = alarmLowLow[alarmId];
					alarmHighHighThresholdValue = alarmHighHigh[alarmId];
				}

				int targetElementId = ValidateReferencedElement(alarmTargetHotElementIDs[alarmId],
					ModelingElementType.ModelingElement, alarmId,
					MessageKeys.Scada_SingleElementAlarmRefersToInvalidTargetElement, 67500,
					MessageKeys.Scada_SingleElementAlarmReferenceElementTypeMismatch, 67501, true);

				//No target element is set.
				if (targetElementId == 0)
				{
					continue;
				}

				int targetElementDomainTypeId = m_numericalEngineInput.GetDomainElementTypeID(targetElementId);
				int targetLinkIndex = -1;

				// Links and nodes have separate engine index spaces, so the target's domain type
				// decides which lookup is used.
				if (PressureEngineResultsProvider.IsPressureEngineLink(targetElementDomainTypeId))
				{
					targetLinkIndex = m_engineAdapter.GetLinkIndex(targetElementId.ToString());
				}
				else
				{
					targetLinkIndex = EngineAdapter.GetNodeIndex(targetElementId.ToString());
				}

				// EPANET indices are 1-based, so only positive values are treated as found.
				if (targetLinkIndex <= 0)
				{
					continue;
					//The target element is invalid and we've already given out a warning.
				}

				if (alarmTargetAttributeIDs[alarmId] == null || (int)alarmTargetAttributeIDs[alarmId] == 0)
				{
					//The target attribute field is not set and need to give out warning and move
					//to next alarm element.
					ValidationWarning(alarmId, MessageKeys.Scada_SingleElementAlarmTargetAttributeNotSet, 67502);
					continue;
				}

				int targetAttributeValue = (int)alarmTargetAttributeIDs[alarmId];


				// Conductance, uphill resistance and None attributes are skipped here without a
				// warning.
				if (IsTargetAttributeValidForAlarms(targetAttributeValue, alarmId) == false)
				{
					continue;
				}

				IResultField resultField = SingleElementAlarmDefinition.GetTargetResultField(DomainDataSet, alarmId);

				if (resultField == null)
				{
					//Got a invalid target field.
					ValidationWarning(alarmId, MessageKeys.Scada_SingleElementAlarmTargetResultFieldNotValid, 67525);
					continue;
				}

				// The stored unit value is an index into the UnitConversionManager unit table.
				UnitConversionManager.UnitIndex storageUnitIndex = (UnitConversionManager.UnitIndex)arlarmUnits[alarmId];
				Unit storageUnit = UnitConversionManager.Current.UnitAt(storageUnitIndex);

				string targetResultName;

				// targetLinkIndex is passed by ref and may be replaced; the definition below
				// receives the value after this call.
				TargetResult targetResult =
					this.PressureEngineResultsProvider.GetTargetResultForTargetAttribute(targetAttributeValue,
																					 ref targetLinkIndex, out targetResultName);

				SingleElementAlarmDefinition singleElementAlarmDefinition =
					new SingleElementAlarmDefinition(this.PressureEngineResultsProvider, DomainDataSet, alarmId, targetAttributeValue,
						targetElementId, targetElementDomainTypeId, targetLinkIndex,
						alarmLowThresholdValue, alarmLowLowThresholdValue, alarmHighThresholdValue, alarmHighHighThresholdValue,
						targetResult, storageUnit, targetResultName, resultField);

				m_singleElementAlarmDefinitions.Add(singleElementAlarmDefinition);
			}

			return true;
		}

		/// <summary>
		/// The method to load the active alert definitions from the database.
		/// </summary>
		/// <param name="validating">Specifies whether the parsing is for validation.</param>
		/// <returns>A boolean value indicating whether the operation is successful.</returns>
		private bool LoadAlertDefinitions(bool validating)
		{
			bool definitionOkay;

			HmIDCollection alertIds = m_numericalEngineInput.GetElementIDs(
					ModelingElementType.AlertMessage,(int)DomainElementType.AlertMessages);

			if (alertIds.Count == 0)
			{
				return true;
			}

			this.m_alertDefinitions = new List<AlertDefinition>(alertIds.Count);

			// Each missing setting adds a warning. When not validating, the definition is skipped
			// at the first one; when validating, checking continues so all its warnings are
			// reported, but it is still not added.
			for (int index = 0; index < alertIds.Count; index++)
			{
				//Skip inactive alert definition in Pressure
				int alertId = alertIds[index];
				definitionOkay = true;
				// Disabled definitions are skipped without a warning.
				if ((bool)(EngineInput.GetSupportElementValue("AlertMessage", "AlertMessage_Enable", alertId)) == false)
				{
					continue;
				}

				int alertMessageElementTypeID = (int)EngineInput.GetSupportElementValue("AlertMessage", "AlertMessage_ElementTypeID", alertId);
				if (alertMessageElementTypeID==0)
				{
					ValidationWarning(alertId, MessageKeys.Alert_DomainTypeIsNotSet, 67507);
					definitionOkay = false;
					if (!validating)
					{
						continue;
					}
				}

				int includeSelectionSetID = 0;
				// A null include selection set leaves 0, which selects every element of the
				// alert's element type.
				if (EngineInput.GetSupportElementValue("AlertMessage", "AlertMessage_IncludeSelectionSetID", alertId) != null)
				{
					includeSelectionSetID = (int)EngineInput.GetSupportElementValue("AlertMessage", "AlertMessage_IncludeSelectionSetID", alertId);
				} 

				if (includeSelectionSetID != 0)
				{
					includeSelectionSetID = ValidateReferencedElement(includeSelectionSetID, ModelingElementType.SelectionSet, alertId, MessageKeys.Alert_IncludeSelectionSetFieldRefersToInvalidElement, 67508, MessageKeys.Alert_IncludeSelectionSetIsNotASelectionSetType, 67509, true);
					// An invalid selection set reference also falls back to 0, so the alert then
					// covers every element of the type rather than none.
					if (includeSelectionSetID <= 0)
					{
						includeSelectionSetID = 0;
					}
				}
 
				
				ComparisonOperator alertTestCriterion = (ComparisonOperator)EngineInput.GetSupportElementValue("AlertMessage", "AlertTestCriterion", alertId);

				if (alertTestCriterion == ComparisonOperator.NotSet)
				{
					ValidationWarning(alertId, MessageKeys.Alert_ComparisonOperatorNotSet, 67511);
					definitionOkay = false;
					if (!validating)
					{
						continue;
					}
				}

				object messageFieldName = EngineInput.GetSupportElementValue("AlertMessage", "AlertMessage_FieldName", alertId);

				if (string.IsNullOrEmpty((string)messageFieldName))
				{
					ValidationWarning(alertId, MessageKeys.Alert_TargetFieldNameIsNotSet, 67510);
					definitionOkay = false;
					if (!validating)
					{
						continue;
					}
				}
				
				string criterionFieldName = (string)messageFieldName;
				string resultSetName;
				// An empty or malformed criterion yields an empty field name and result set name,
				// which are still passed to the results provider.
				string resultFieldName = GetResultFieldNameFromCriterionFieldName(criterionFieldName, out resultSetName);
				Unit storageUnit = Unit.None;
				string targetResultName;

				TargetResult targetResult = this.PressureEngineResultsProvider.
					GetTargetResultForResultFieldName(resultFieldName, out storageUnit, out targetResultName);
				int[] targetElementIndices = null;
				HmIDCollection hmSelectionSetIds = null;

				// Selection set and engine index lookups run only for definitions with no missing
				// settings.
				if (definitionOkay)
				{
					AlertSelectionSet selectionSetAdapter = new AlertSelectionSet(this.EngineInput,
						includeSelectionSetID, (DomainElementType)alertMessageElementTypeID);

					hmSelectionSetIds = selectionSetAdapter.SelectionSetIds;

 					// Node targets keep element ids; all other targets are converted to engine
 					// element indices.
 					if (targetResult != TargetResult.Node)
					{
						targetElementIndices = PressureEngineResultsProvider.GetElementIndicesFromIds(
							hmSelectionSetIds,alertMessageElementTypeID);
					}
				}

				double thresholdValue = ((IAlertCriterionValueUnitiedField)(DomainDataSet.SupportElementManager((int)DomainElementType.AlertMessages)
						.SupportElementField("AlertMessage_CriterionValue"))).GetDoubleValue(alertId);

				NotificationLevel alertLevel = ((NotificationLevel)(int)EngineInput.GetSupportElementValue("AlertMessage", "AlertPriority", alertId));

				if (definitionOkay)
				{
					AlertDefinition alertDefinition;

					if (targetResult != TargetResult.Node)
					{
						alertDefinition = new AlertDefinition(this.PressureEngineResultsProvider, DomainDataSet, alertId,
																			resultSetName, alertMessageElementTypeID, targetElementIndices, resultFieldName,
																			thresholdValue, targetResult, storageUnit, targetResultName, alertTestCriterion, alertLevel);
					}
					else
					{
						alertDefinition = new AlertDefinition(this.PressureEngineResultsProvider, DomainDataSet, alertId,
																			resultSetName, alertMessageElementTypeID, hmSelectionSetIds, resultFieldName,
																			thresholdValue, targetResult, storageUnit, targetResultName, alertTestCriterion, alertLevel);
					}

					this.m_alertDefinitions.Add(alertDefinition);
				}
			
			}

			return true;
		}

		private bool IsTargetAttributeValidForAlarms(int targetAttributeValue, int scadaElementID)
		{
			// Any value not listed in the switch, including one with no named enum member, is
			// accepted.
			TargetAttribute targetAttribute = TargetAttribute.None;
			
			try
			{
				targetAttribute = (TargetAttribute)targetAttributeValue;
			}
			catch (InvalidCastException)
			{
				ValidationWarning(scadaElementID, MessageKeys.Scada_SingleElementAlarmTargetResultFieldNotValid, 67525);
				return false;
			}

			switch (targetAttribute)
			{
				case TargetAttribute.UphillConductance:
				case TargetAttribute.DownHillConductance:
				case TargetAttribute.UphillResistance:
				case TargetAttribute.None:
					{
						return false;
					}
				default:
					{
						break;
					}
			}

			return true;
		}

		/// <summary>
		/// The user may enter a singla target formula or a two-path formula that contains comparison operator
		/// in the alert message criterion. That table and field only accept '>,<,<>,==". In the latter case, we
		/// need to parse out the actual field name.
		/// </summary>
		private string GetResultFieldNameFromCriterionFieldName(string criterionFieldName, out string resultSetName)
		{
			// Expects at least four comma-separated tokens, e.g. ">,Pressure,==,Base" gives field
			// "Pressure" and result set "Base"; tokens beyond the fourth are ignored.
			resultSetName = String.Empty;

			if (String.IsNullOrEmpty(criterionFieldName))
			{
				return String.Empty;
			}
			string[] tokens = StringLibrary.GetTokens(criterionFieldName, new char[] { ',' });
			//target formula structure: operator, field name, operator, Scenario name.
			if (tokens.Length < 4)
			{
				return String.Empty;
			}

			string resultFieldName = tokens[1];
			resultSetName = tokens[3];

			return resultFieldName;
		}

		/// <summary>
		/// Save up the alert messages so it is easy to write out the messages 
		/// to the results hsm binary file.
		/// </summary>
		private void AddAlertMessageList(List<AlertMessage> alertMessages, int timeStepIndex)
		{
			// Both overloads keep m_messageCount equal to the total added, which SaveAlertMessages
			// writes as the alert count.
			if (!AlertMessageList.ContainsKey(timeStepIndex))
			{
				AlertMessageList.Add(timeStepIndex, new List<AlertMessage>(alertMessages.Count));
			}

			((List<AlertMessage>)AlertMessageList[timeStepIndex]).AddRange(alertMessages);

			m_messageCount += alertMessages.Count;
		}

		private void AddAlertMessageList(AlertMessage alertMessage, int timeStepIndex)
		{
			if (!AlertMessageList.ContainsKey(timeStepIndex))
			{
				AlertMessageList.Add(timeStepIndex, new List<AlertMessage>(3));
			}

			((List<AlertMessage>)AlertMessageList[timeStepIndex]).Add(alertMessage);

			m_messageCount++;
		}


		#region write out

		/// <summary>
		/// This method is called when the formatted alert message is to be written out to 
		/// the results hsm binary file. Writes out the alert message user notifications.
		/// </summary>
		/// <param name="writer">BinaryWriter object for writing to the results hsm binary file.</param>
		/// <param name="validationMessageIndex">Index of the validation warning to write.</param>
		private void WriteValidationUserNotification(BinaryWriter writer, int validationMessageIndex)
		{
			// Record: byte level, uint message id, element type, element id; its size must stay at
			// the 13 bytes SaveAlertMessages assumes.
			IUserNotification userNotification = (IUserNotification)(m_masterWarningUserNotifications[validationMessageIndex]);

			writer.Write((byte)userNotification.Level);
			writer.Write((uint)userNotification.MessageId);
			writer.Write(userNotification.ElementType);
			writer.Write(userNotification.ElementId);
		}
		#endregion

		/// <summary>
		/// This method is called at the beginning of the parsing of the 
		/// Hydraulic Results and the alert messages in the Timesteps  
		/// into human readable text.
		/// </summary>
		/// <param name="timeStepCount">number of timesteps for the active simulation scenario.</param>
		private void InitializeAlertsParsing(int timeStepCount)
		{
			m_alertParsingFeedBackStepCount = timeStepCount;
			// Percent per step, e.g. 8 steps give 12.5, so progress reaches 100 on the last step.
			m_timeStepIncrement = (100) / (double)(timeStepCount);
			m_timeStep = 0;
		}

		/// <summary>
		/// Updates the progress bar and cancels calculation if requested by user.
		/// </summary>
		/// <param name="description">Parsing Alert Message Status </param>
		private void UpdateEngineLoadFeedback(string description)
		{
			UpdateEngineLoadFeedback(description, false);
		}

		private void UpdateEngineLoadFeedback(string description, bool isLastUpdate)
		{
			// Progress advances even with no feedback object, so the step-count checks always run.
			IncrementLoadingProgress(isLastUpdate);

			if (this.m_engineLoadFeedback != null)
			{
				this.m_engineLoadFeedback.OnEngineLoadProgress(LoadingProgress);

				// A true return means the user asked to cancel; the thrown EngineCancelException
				// aborts the whole parsing loop.
				if (this.m_engineLoadFeedback.OnEngineLoadStepStarted(description))
				{
					throw new EngineCancelException(TextManager.Current["hcp.info.CalculationCanceledByUser"]);
				}
			}
		}

		private void IncrementLoadingProgress(bool isLastIncrement)
		{
			// Throws on a call beyond the step count, and on a last-flagged call that leaves the
			// count short, so exactly AlertParsingFeedBackStepCount calls are required.
			if (m_timeStep < AlertParsingFeedBackStepCount)
			{ m_timeStep++; }
			else
			{
				throw new Exception("IncrementLoadingProgress called too many times. Check numbers in EngineLoadingFeedBackStepCount.");
			}
			if (isLastIncrement == true && m_timeStep < AlertParsingFeedBackStepCount)
			{
				throw new Exception("IncrementLoadingProgress not called enough times. Check numbers in EngineLoadingFeedBackStepCount().");
			}
		}

		#endregion

		#region Properties

		private int AlertMessageCount { get { return m_messageCount; } }

		private List<SingleElementAlarmDefinition> SingleElementAlarmDefinitions
		{
			get
			{
				if (m_singleElementAlarmDefinitions == null)
				{
					m_singleElementAlarmDefinitions = new List<SingleElementAlarmDefinition>(0);
				}
				return m_singleElementAlarmDefinitions;
			}
		}

		private List<AlertDefinition> AlertDefinitions
		{
			get
			{
				if (this.m_alertDefinitions == null)
				{
					m_alertDefinitions = new List<AlertDefinition>(0);
				}
				return this.m_alertDefinitions;
			}
		}

		private IDomainDataSet DomainDataSet { get { return this.m_domainDataSet; } }

		private EngineAdapter EngineAdapter { get { return this.m_engineAdapter; } }

		private INumericalEngineInput EngineInput { get { return m_numericalEngineInput; } }

		private string AlertMessageFileName { get { return this.m_alertMessageFileName; } }

		private IEngineResultsProvider PressureEngineResultsProvider
		{
			get { return this.m_pressureEngineResultsProvider; }
		}

		private CalculationType CalculationType { get { return this.m_calculationType; } }

		private ArrayList MasterWarningUserNotifications
		{
			get
			{
				// Null until Open assigns it; SaveAlertMessages and the warning catch in Open
				// depend on it.
				return this.m_masterWarningUserNotifications;
			}
		}

		/// <summary>
		/// Read from the engine input on each access, so it follows the currently active scenario.
		/// </summary>
		private int ScenarioID { get { return this.EngineInput.ActiveScenario; } }

		private int AlertParsingFeedBackStepCount { get { return m_alertParsingFeedBackStepCount; } }

		private int LoadingProgress
		{
			get
			{
				// Math.Round uses round-half-to-even: with 8 steps, 12.5 reports 12 and 37.5
				// reports 38.
				return Convert.ToInt32(Math.Round(m_timeStep * (double)m_timeStepIncrement, 0));
			}
		}

		#endregion

		#region Members

		private string m_alertMessageFileName = string.Empty;
		private List<SingleElementAlarmDefinition> m_singleElementAlarmDefinitions;
		private List<AlertDefinition> m_alertDefinitions;
		private Hashtable m_alertMessageList;
		private IEngineResultsProvider m_pressureEngineResultsProvider;
		private CalculationType m_calculationType;
		private EngineAdapter m_engineAdapter;
		private IDomainDataSet m_domainDataSet;
		private int m_messageCount;
		private ArrayList m_masterWarningUserNotifications;
		private IEngineLoadFeedback m_engineLoadFeedback;
		private int m_alertParsingFeedBackStepCount;
		private double m_timeStepIncrement;
		private int m_timeStep;
		#endregion
	}
	#endregion
}
