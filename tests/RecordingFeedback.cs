using System.Collections.Generic;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.Pressure.Alerts.Tests
{
    /// <summary>
    /// The caller's feedback: records what it receives and answers cancel when told to.
    /// </summary>
    public class RecordingFeedback : IEngineLoadFeedback
    {
        public List<int> Progress { get; } = new List<int>();

        public List<string> Steps { get; } = new List<string>();

        public bool Cancel { get; set; }

        public void OnEngineLoadProgress(int percent)
        {
            Progress.Add(percent);
        }

        public bool OnEngineLoadStepStarted(string description)
        {
            Steps.Add(description);
            // Returning true asks the manager to cancel at this step.
            return Cancel;
        }
    }
}
