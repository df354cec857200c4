/*
 * Adds a validity check to DataContextBase: it returns true when IsValid() is true, and otherwise
 * shows the validation errors one per line in a message box and returns false.
 */
using System.Linq;
using System.Windows;
using MelveTec;
using Pleasant.Extensions;

namespace Pleasant.Wpf.Database
{
    public static class DataContextBaseWpfExtensions
    {
        public static bool CheckIfValid( this DataContextBase dataContextBase ) {
            if( dataContextBase.IsValid() == true ) {
                return true;
            }
            MessageBox.Show( "Your data can't be saved for the following reasons:\n" + string.Join( "\n", dataContextBase.ValidationErrors.ToArray() ) );
            return false;
        }
    }
}
