// Stand-in for the platform's Groupdocs.Payments billing.
using System;

namespace Groupdocs.Payments
{
    /// <summary>
    /// Answers whether a user's plan allows an action.
    /// </summary>
    public class PaymentService
    {
        /// <summary>
        /// Tells whether the user may run a comparison.
        /// </summary>
        public bool CanCompare(string userGuid, bool charge)
        {
            throw new NotImplementedException("issue 8");
        }
    }
}
