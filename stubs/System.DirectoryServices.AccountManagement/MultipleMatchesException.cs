// Stand-in for System.DirectoryServices.AccountManagement (not in Mono): the exception thrown where a single match
// was expected and several were found.
using System;

namespace System.DirectoryServices.AccountManagement
{
    public class MultipleMatchesException : Exception
    {
        public MultipleMatchesException()
            : base("More than one match was found where one was expected.")
        {
        }
    }
}
