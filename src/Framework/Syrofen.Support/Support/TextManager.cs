using System;
using System.Resources;

namespace Syrofen.Support.Support
{
    /// <summary>
    /// Gives the texts shown to the user, by key, from the library's resources.
    /// </summary>
    public class TextManager
    {
        #region Properties
        public static TextManager Current { get { return s_current; } }

        /// <summary>
        /// The text with the given key.
        /// </summary>
        public string this[string key]
        {
            get { return m_resourceManager.GetString(key); }
        }

        /// <summary>
        /// The text with the given key, with the arguments formatted into it.
        /// </summary>
        public string this[string key, string[] args]
        {
            get { return String.Format(this[key], args); }
        }
        #endregion

        #region Members
        private static readonly TextManager s_current = new TextManager();
        private readonly ResourceManager m_resourceManager = new ResourceManager(typeof(TextManager));
        #endregion
    }
}
