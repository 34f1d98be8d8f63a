// Stand-in for the platform's Groupdocs.Payments billing: no plan is bought here, so it answers
// unpaid; only a test's own call may mark a user paid.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Groupdocs.Comparison.Tests")]

namespace Groupdocs.Payments
{
    /// <summary>
    /// Answers whether a user's plan allows an action.
    /// </summary>
    public class PaymentService
    {
        private static readonly HashSet<string> s_paidUsers = new HashSet<string>();

        /// <summary>
        /// Tells whether the user may run a comparison: only a paid user may.
        /// </summary>
        public bool CanCompare(string userGuid, bool charge)
        {
            lock (s_paidUsers)
            {
                return userGuid != null && s_paidUsers.Contains(userGuid);
            }
        }

        /// <summary>
        /// Marks a user paid; for tests only.
        /// </summary>
        internal static void SetPaid(string userGuid)
        {
            lock (s_paidUsers)
            {
                s_paidUsers.Add(userGuid);
            }
        }
    }
}
