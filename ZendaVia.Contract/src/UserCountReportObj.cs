/*
 * One row of the user count report: a product, distributor and registration text with the number
 * of user GUIDs counted for them, returned by GetUserCountReportData. Equals matches all four
 * fields, while SameDefinition matches only the three text fields and ignores the count. ToString
 * joins the fields for display.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZendaVia.Contract
{
    [DataContract]
    public class UserCountReportObj
    {
        public UserCountReportObj(string product, string distributor, string regInfo, int userGuidCount)
        {
            Product = product;
            Distributor = distributor;
            RegInfo = regInfo;
            UserGuidCount = userGuidCount;
        }

        [DataMember]
        public string Product { get; set; }

        [DataMember]
        public string Distributor { get; set; }

        [DataMember]
        public string RegInfo { get; set; }

        [DataMember]
        public int UserGuidCount { get; set; }

        public override bool Equals(object obj)
        {
            var target = obj as UserCountReportObj;

            if (target == null)
            {
                return false;
            }

            // The two-argument Equals here is the static object.Equals, so two null strings
            // compare equal, and a null against a non-null string compares unequal without
            // throwing.
            if (!Equals(Product, target.Product))
            {
                return false;
            }
            if (!Equals(Distributor, target.Distributor))
            {
                return false;
            }
            if (!Equals(RegInfo, target.RegInfo))
            {
                return false;
            }

            if (!Equals(UserGuidCount, target.UserGuidCount))
            {
                return false;
            }
            return true;
        }

        public bool SameDefinition(UserCountReportObj r)
        {
            if (r == null)
            {
                return false;
            }

            if (!Equals(Product, r.Product))
            {
                return false;
            }
            if (!Equals(Distributor, r.Distributor))
            {
                return false;
            }
            if (!Equals(RegInfo, r.RegInfo))
            {
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            // Fields are joined by single spaces, and a null string concatenates as empty. For
            // example, Product "P", a null Distributor, RegInfo "R" and count 5 give "P  R 5".
            return Product + " " + Distributor + " " + RegInfo + " " + UserGuidCount;
        }


    }
}
