using System;

namespace Syrofen.Support.Library
{
    /// <summary>
    /// String helpers.
    /// </summary>
    public static class StringLibrary
    {
        /// <summary>
        /// Splits the text at the given separators into trimmed tokens.
        /// </summary>
        public static string[] GetTokens(string text, char[] separators)
        {
            string[] tokens = text.Split(separators);
            for (int i = 0; i < tokens.Length; i++)
            {
                tokens[i] = tokens[i].Trim();
            }

            return tokens;
        }

        /// <summary>
        /// Formats a number of seconds as h:mm:ss.
        /// </summary>
        public static string ConvertSecondsToHourMinuteSecondString(int seconds)
        {
            return String.Format("{0}:{1:00}:{2:00}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
        }
    }
}
