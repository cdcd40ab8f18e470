using System.Collections.Generic;
using System.Linq;
using DAL.DomainObject;

namespace NorreVex.Tests
{
    /// <summary>
    /// The security screens' tests: screens and users stored as their own screens would store them,
    /// and a lookup row picked by its Where fragment.
    /// </summary>
    public abstract class SecurityTest : ScreenTest
    {
        protected static void AddForms(params string[] codes)
        {
            foreach (string code in codes)
                Common.service.AddSY109010(new SY109010 { FORMCD = code, FORMNM = "Screen " + code });
        }

        protected static void AddUsers(params string[] codes)
        {
            foreach (string code in codes)
                Common.service.SYMS001Add(new SY109031 { USERCD = code, USERNM = "User " + code, USERPASS = "pw", COMPANYCD = "C01", PLANTCD = "P01", BACD = "BA1", SALESPOINTCD = "SP1" });
        }

        protected static T Pick<T>(object page)
        {
            return ((List<T>)page).Single();
        }
    }
}
