/*
 * Exception thrown when a write touches a different number of rows than expected; its Portuguese
 * message states both counts.
 */
using System;

namespace LMS.App.Infrastructure.Database
{
    public class UnexpectedAffectedRowsException : Exception
    {
        public UnexpectedAffectedRowsException(int expected, int affected)
            : base(String.Format("Era esperado afetar '{0}' registro(s) no entanto foram afetado(s) '{1}' registro(s).", expected, affected))
        {
        }
    }
}
