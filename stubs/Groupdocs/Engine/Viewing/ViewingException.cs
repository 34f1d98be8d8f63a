// Stand-in for the platform's viewer engine (Groupdocs.Engine.Viewing): its error.
using System;

namespace Groupdocs.Engine.Viewing
{
    /// <summary>
    /// A document could not be rendered; the message is shown to the user.
    /// </summary>
    public class ViewingException : Exception
    {
        /// <summary>
        /// Initializes the exception.
        /// </summary>
        /// <param name="message">The message.</param>
        public ViewingException(string message)
            : base(message)
        {
        }
    }
}
