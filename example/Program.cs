/*
 * Walks through the library once: it classifies a bond, prints its price at a 9% rate and its
 * yield sensitivity, then prints one connection error's text and retry policy, and lists account
 * keys in sorted order.
 */
using System;
using System.Collections.Generic;
using PelteTra;

namespace PelteTra.Example
{
    public class Program
    {
        public static void Main()
        {
            Security bond = new Security();
            bond.exchange_name = "EQ";
            bond.security_type = "EQOB";
            bond.face_value = 1000;
            bond.lot_size = 1;
            bond.maturity = DateTime.Today.AddDays(730);
            // SetType comes after the exchange name and type code are set, because the kind that
            // the Is methods report is derived from those fields.
            bond.SetType();
            Console.WriteLine("Bond: {0}, real point {1}", bond.IsBond(), bond.GetRealPunkt());

            Quote q = new Quote();
            q.coupon_date = DateTime.Today.AddDays(90);
            q.coupon_period = 182;
            q.coupon = 40.0;
            q.yield = 9.0;
            // This is set before the next line reads bond.Format, whose number of decimal places
            // follows this value.
            bond.decimals = 2;
            Console.WriteLine("Price at 9%: {0}", Security.calcBondPrice(bond, q, 9.0).ToString("N", bond.Format));
            Console.WriteLine("Yield sensitivity: {0}", Security.calcBondYieldKoefDiff(bond, q).ToString("N", bond.Format));

            ConnectionStatus.ErrorCode code = ConnectionStatus.ErrorCode.UNAUTHORIZED;
            Console.WriteLine("{0}: {1} ({2})", code, ConnectionStatus.getErrorText(code), ConnectionStatus.canConnect(code));

            List<UserAccount> accounts = new List<UserAccount>();
            foreach (String portfolio in new String[] { "BP30003", "BP10001", "BP20002" })
            {
                UserAccount account = new UserAccount();
                account.portfolio = portfolio;
                accounts.Add(account);
            }
            // Sorting by portfolio gives BP10001, BP20002, BP30003, so the keys print as 10001,
            // 20002, 30003.
            accounts.Sort(UserAccount.Comparer);
            foreach (UserAccount account in accounts)
                Console.WriteLine("Account {0}", account.key);
        }
    }
}
