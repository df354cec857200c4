/*
 * Formats a double with a fixed count of decimals, trailing zeros kept: 1.5 with 2 places gives
 * 1.50.
 */
namespace  Pleasant.Extensions
{
    public static   class  DoubleExtensions
    {
           public static  string  ToStringKeepZeros  ( this   double  value , int  decimalPlaces){
               var  formatString  = "0" + (decimalPlaces > 0 ? "." : "") + new  string  ( '0' , decimalPlaces );
            return  value .ToString(formatString);
        }
    }
}
