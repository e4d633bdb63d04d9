namespace Syrofen.Calculations.Support
{
    /// <summary>
    /// Receives the progress of loading the engine; the calculation hands it in.
    /// </summary>
    public interface IEngineLoadFeedback
    {
        /// <summary>
        /// Reports the progress in percent.
        /// </summary>
        void OnEngineLoadProgress(int percent);

        /// <summary>
        /// Reports the step started; returns true when the user cancels.
        /// </summary>
        bool OnEngineLoadStepStarted(string description);
    }
}
