/*
 * Checks the binary file that SaveAlertMessages writes for an AlertNetwork by reading it back
 * field by field with BinaryReader. The file holds a two-integer header, the validation warnings,
 * a message count, then one record per message. Each test adds alarms or alert criteria, opens the
 * network, feeds values through Check, and only then saves. The tests also show that nothing is
 * written when there is nothing to save, and that messages past the given time step count are
 * dropped.
 */
using System.IO;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Pressure.Alerts.Tests
{
    /// <summary>
    /// Job 4: saving the alert messages and validation warnings to the results file.
    /// </summary>
    public class SaveTests
    {
        [Fact]
        public void SaveWritesTheWarningsThenTheMessages()
        {
            using AlertNetwork network = new AlertNetwork();
            network.Alarm();
            network.Alert(501, ComparisonOperator.LessThan, 25);
            // NotSet leaves this criterion without a comparison, and it is the source of the
            // single warning read back below, which carries ID 504.
            network.Alert(504, ComparisonOperator.NotSet, 25);
            network.Open();
            // At step 0 the first element gets 10 and the second 50, so only the first falls under
            // 25.
            network.Check(0, 10, 50);

            network.Manager.SaveAlertMessages(1);

            using BinaryReader file = network.ReadFile();
            Assert.Equal((1, 1), (file.ReadInt32(), file.ReadInt32()));
            // A warning record is a byte, a message key, an integer and the causing criterion's
            // ID, 13 bytes in all.
            Assert.Equal((0, 67511u, 24, 504), (file.ReadByte(), file.ReadUInt32(), file.ReadInt32(), file.ReadInt32()));
            // The 8 header bytes plus the 13-byte warning.
            Assert.Equal(8 + 13, file.BaseStream.Position);
            // The message count covers the alarm and the alert, both at step 0.
            Assert.Equal(2, file.ReadInt32());
            // The alarm record: no summary and alert ID.
            Assert.Equal((0, (byte)NotificationLevel.Alarm, 67503u, 1), (file.ReadInt32(), file.ReadByte(), file.ReadUInt32(), file.ReadByte()));
            // Next come the element type and ID, the result field, the value found (10) and the
            // limit it was compared with: 20 for the alarm and 25 for the alert below.
            Assert.Equal((AlertNetwork.Junction, 101, "IdahoPressureNodeResults_NodePressure", 10f, 20f),
                (file.ReadByte(), file.ReadInt32(), file.ReadString(), file.ReadSingle(), file.ReadSingle()));
            // A unit index and a formatter name close each record.
            Assert.Equal(((ushort)UnitConversionManager.UnitIndex.PSI, "pressure"), (file.ReadUInt16(), file.ReadString()));
            // The alert record: its summary key and alert ID.
            Assert.Equal((0, (byte)NotificationLevel.Alert, 67522u, 0), (file.ReadInt32(), file.ReadByte(), file.ReadUInt32(), file.ReadByte()));
            Assert.Equal((67516u, 501), (file.ReadUInt32(), file.ReadInt32()));
            Assert.Equal((AlertNetwork.Junction, 101, "IdahoPressureNodeResults_NodePressure", 10f, 25f),
                (file.ReadByte(), file.ReadInt32(), file.ReadString(), file.ReadSingle(), file.ReadSingle()));
            Assert.Equal(((ushort)UnitConversionManager.UnitIndex.PSI, "pressure"), (file.ReadUInt16(), file.ReadString()));
            // Nothing may follow the last record.
            Assert.Equal(file.BaseStream.Length, file.BaseStream.Position);
        }

        [Fact]
        public void NothingToWriteWritesNoFile()
        {
            using AlertNetwork network = new AlertNetwork();
            network.Alert(501, ComparisonOperator.LessThan, 25);
            network.Open();
            // 50 is not below 25 and no criterion is invalid, so there is neither a message nor a
            // warning.
            network.Check(0, 50);

            network.Manager.SaveAlertMessages(1);

            Assert.False(File.Exists(network.FileName));
        }

        [Fact]
        public void MessagesPastTheTimeStepCountAreLeftOutAndTheCountCorrected()
        {
            using AlertNetwork twoSteps = new AlertNetwork();
            using AlertNetwork oneStep = new AlertNetwork();
            // Both networks get the same criterion and the same step-0 values, which gives each
            // one alert.
            foreach (AlertNetwork network in new[] { twoSteps, oneStep })
            {
                network.Alert(501, ComparisonOperator.LessThan, 25);
                network.Open();
                network.Check(0, 10, 50);
            }
            // Only twoSteps gets results at step 1, both under 25, so it holds extra messages at
            // index 1.
            twoSteps.Check(1, 10, 10);

            // Saving with a count of 1 must drop those extra messages, so the two files have to
            // match byte for byte.
            twoSteps.Manager.SaveAlertMessages(1);
            oneStep.Manager.SaveAlertMessages(1);

            byte[] saved = File.ReadAllBytes(twoSteps.FileName);
            Assert.Equal(File.ReadAllBytes(oneStep.FileName), saved);
            // With no warnings, offset 8 sits right after the header and holds the message count,
            // 1 rather than 3.
            Assert.Equal(1, System.BitConverter.ToInt32(saved, 8));
        }
    }
}
