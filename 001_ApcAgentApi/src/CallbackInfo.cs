using System;

namespace ApcAgentApi
{
    /// <summary>
    /// Callback is information for asynchronous calls.
    /// </summary>
    /// <typeparam name="T">Type of arguments that function gets back in Event Setup.</typeparam>
    class CallbackInfo<T>
    {
        #region Private fields
        /// <summary>
        /// The name and the callback are set only in the constructor and are read-only afterwards.
        /// </summary>
        private string name;
        private Action<T> callback;
        #endregion

        #region Properties
        /// <summary>
        /// Name of callback
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Function that is used for callback
        /// </summary>
        public Action<T> Callback
        {
            get { return callback; }
        }

        #endregion

        /// <summary>
        /// Creates new callback with specific name and with specific action.
        /// </summary>
        /// <param name="name">Name of the callback</param>
        /// <param name="callback">Function to call</param>
        public CallbackInfo(string name, Action<T> callback)
        {
            // Neither argument is checked here, so a null name or null callback is stored as it
            // is.
            this.name = name;
            this.callback = callback;
        }
    }
}
