/*
 * Checks ordering and key rules. Messages sort by id through their default comparison, an account
 * key is the last five characters of its portfolio, and UserAccount.Comparer orders accounts by
 * portfolio.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelteTra;
using Xunit;

namespace PelteTra.Tests
{
    public class AccountTests
    {
        [Fact]
        public void MessagesSortById()
        {
            List<SmartMessage> messages = new List<SmartMessage>();
            foreach (Int64 id in new Int64[] { 30, 10, 20 })
            {
                SmartMessage m = new SmartMessage();
                m.id = id;
                m.title = "t" + id;
                messages.Add(m);
            }
            // Sort with no argument relies on SmartMessage's own comparison, which this test
            // expects to order by id.
            messages.Sort();

            Assert.Equal(new Int64[] { 10, 20, 30 }, messages.Select(m => m.id));
        }

        [Fact]
        public void KeyIsLastFiveCharactersOfPortfolio()
        {
            UserAccount account = new UserAccount();
            account.portfolio = "BP12345";

            Assert.Equal("12345", account.key);
            Assert.Equal("12345", UserAccount.GetKey("BP12345"));
            // Four characters are too few for a five-character suffix, so GetKey throws rather
            // than returning a shorter key.
            Assert.Throws<ArgumentOutOfRangeException>(() => UserAccount.GetKey("1234"));
            account.portfolio = "1234";
            // key is worked out from portfolio when it is read, so assigning the short portfolio
            // succeeds and only the read throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => account.key);
        }

        [Fact]
        public void ComparerOrdersAccountsByPortfolio()
        {
            List<UserAccount> accounts = new List<UserAccount>();
            foreach (String portfolio in new String[] { "BP300", "BP100", "BP200" })
            {
                UserAccount a = new UserAccount();
                a.portfolio = portfolio;
                accounts.Add(a);
            }
            accounts.Sort(UserAccount.Comparer);

            Assert.Equal(new String[] { "BP100", "BP200", "BP300" }, accounts.Select(a => a.portfolio));
        }
    }
}
