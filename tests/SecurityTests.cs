/*
 * Pins down how Security classifies an instrument and what follows from its kind. Typed fixes face
 * value, lot size, point and step, then calls SetType, so each test varies only the exchange name,
 * type code and optional one-character id. Further tests cover which input wins, conversions,
 * discount bounds, bond figures with their NaN cases, and number format.
 */
using System;
using PelteTra;
using Xunit;

namespace PelteTra.Tests
{
    public class SecurityTests
    {
        /// <summary>
        /// The name-based tests rely on the default '\0', so the exchange name and type code alone
        /// decide the kind.
        /// </summary>
        private static Security Typed(String exchange, String type, Char typeId = '\0')
        {
            Security sec = new Security();
            sec.exchange_name = exchange;
            sec.security_type = type;
            sec.secTypeId = typeId;
            sec.face_value = 1000;
            sec.lot_size = 10;
            sec.punkt = 5.0;
            sec.step = 0.5;
            // Called last, so that the kind is derived from all the fields set above.
            sec.SetType();
            return sec;
        }

        private static Quote BondQuote(Int32 couponDays)
        {
            Quote q = new Quote();
            // couponDays is an offset from today, so a negative value puts the next coupon in the
            // past, which the bond tests use for their NaN cases.
            q.coupon_date = DateTime.Today.AddDays(couponDays);
            q.coupon_period = 182;
            q.coupon = 50.0;
            q.yield = 10.0;
            return q;
        }

        [Fact]
        public void SetTypeFromMatrixIdTakesPriorityOverNames()
        {
            Security bond = Typed("EQ", "XX", '3');
            Assert.True(bond.IsBond());
            Assert.False(bond.IsStock());
            // Id '3' makes a bond although EQ/XX alone gives a stock; the real point becomes 10
            // instead of the raw 5, and the real lot size stays 10.
            Assert.Equal(10.0, bond.GetRealPunkt());
            Assert.Equal(10f, bond.GetRealLotSize());

            Security futures = Typed("EQ", "XX", 'F');
            Assert.True(futures.ISForward() && futures.IsFutures() && !futures.IsOption());
            Assert.Equal(10.0, futures.GetRealPunkt());
            // Futures report a real lot size of 1 even though lot_size is 10.
            Assert.Equal(1f, futures.GetRealLotSize());

            Security option = Typed("EQ", "XX", 'O');
            Assert.True(option.ISForward() && option.IsOption() && !option.IsFutures());

            // Id '1' forces a stock even where RTS_FUT/FUT would mean futures.
            Security stock = Typed("RTS_FUT", "FUT", '1');
            Assert.True(stock.IsStock() && !stock.ISForward());
            Assert.Equal(5.0, stock.GetRealPunkt());

            // '9' matches none of the ids above, so the names decide, and EQ/XX gives a stock.
            Security fallback = Typed("EQ", "XX", '9');
            Assert.True(fallback.IsStock());
        }

        [Fact]
        public void SetTypeFromNames()
        {
            Security stock = Typed("SPBEX", "XX");
            Assert.True(stock.IsStock() && !stock.IsTMS());
            Assert.Equal(5.0, stock.GetRealPunkt());
            Assert.Equal(10f, stock.GetRealLotSize());

            Security tms = Typed("CETS", "TMS");
            Assert.True(tms.IsStock() && tms.IsTMS());
            Assert.False(Typed("CETS", "XX").IsTMS());

            Security futures = Typed("RTS_FUT", "FUT");
            Assert.True(futures.ISForward() && futures.IsFutures() && !futures.IsOption());
            Assert.Equal(10.0, futures.GetRealPunkt());
            Assert.Equal(1f, futures.GetRealLotSize());

            Security option = Typed("CME", "OPTM");
            Assert.True(option.ISForward() && option.IsOption() && !option.IsFutures());

            Assert.True(Typed("CURRENEX", "XX").IsStock());

            Security other = Typed("OTHER", "XX");
            Assert.False(other.IsStock() || other.IsBond() || other.ISForward());
            // A security of no kind uses 1 for both its real point and its real lot size, ignoring
            // punkt 5 and lot_size 10.
            Assert.Equal(1.0, other.GetRealPunkt());
            Assert.Equal(1f, other.GetRealLotSize());

            Security bond = Typed("RTS_FUT", "EQOB");
            Assert.True(bond.IsBond() && !bond.ISForward());
            Assert.Equal(10.0, bond.GetRealPunkt());
        }

        [Fact]
        public void SetTypeAgainLeavesNoFlagOfTheOldKind()
        {
            // Reclassifies one object twice; each SetType call must clear the flags of the
            // previous kind, and an id set later outranks the names.
            Security sec = Typed("CETS", "TMS");
            sec.exchange_name = "RTS_FUT";
            sec.security_type = "FUT";
            sec.SetType();
            Assert.True(sec.IsFutures());
            Assert.False(sec.IsStock() || sec.IsTMS());

            sec.secTypeId = '3';
            sec.SetType();
            Assert.True(sec.IsBond());
            Assert.False(sec.ISForward() || sec.IsFutures());
        }

        [Fact]
        public void IsBondMatchesBondTypeCodes()
        {
            Security sec = new Security();
            // Only these eight exact codes count; a longer string, a changed letter, null and an
            // empty string are all rejected.
            foreach (String code in new String[] { "EQEU", "EQUS", "EQNB", "EQNO", "EQOB", "EQOS", "EQOV", "EQDB" })
            {
                sec.security_type = code;
                Assert.True(Security.IsBond(sec), code);
            }
            foreach (String code in new String[] { null, "", "EQOBX", "EQBB", "XQOB", "EQDS" })
            {
                sec.security_type = code;
                Assert.False(Security.IsBond(sec), code);
            }
        }

        [Fact]
        public void PapersAndLots()
        {
            Security tms = Typed("CETS", "TMS");
            // For TMS, 25 papers with lot_size 10 give 2 and -25 give -2, so the fraction is
            // dropped toward zero, while 25 lots stay 25.
            Assert.Equal(2.0, tms.GetAmountFromPapers(25.0));
            Assert.Equal(-2.0, tms.GetAmountFromPapers(-25.0));
            Assert.Equal(25.0, tms.GetAmountFromLots(25.0));

            Security stock = Typed("EQ", "XX");
            // A stock or bond keeps the fraction, 25 / 10 = 2.5, and 25 lots become 250.
            Assert.Equal(2.5, stock.GetAmountFromPapers(25.0));
            Assert.Equal(250.0, stock.GetAmountFromLots(25.0));

            Security bond = Typed("EQ", "EQOB");
            Assert.Equal(2.5, bond.GetAmountFromPapers(25.0));
            Assert.Equal(250.0, bond.GetAmountFromLots(25.0));

            Security futures = Typed("RTS_FUT", "FUT");
            Assert.Equal(25.0, futures.GetAmountFromPapers(25.0));
            Assert.Equal(25.0, futures.GetAmountFromLots(25.0));
        }

        [Fact]
        public void CalcDiscountBothFormsAgree()
        {
            Security sec = Typed("EQ", "XX");
            sec.strike = 0.1;
            Double dsc_l, dsc_s;

            // With strike 0.1 and leverage 2, the long discount is 0.19 and the short 0.21; the
            // int overload returns the long value for 1 and the short for 2.
            sec.CalcDiscount(2.0, out dsc_l, out dsc_s);
            Assert.Equal(0.19, dsc_l, 10);
            Assert.Equal(0.21, dsc_s, 10);
            Assert.Equal(dsc_l, sec.CalcDiscount(2.0, 1));
            Assert.Equal(dsc_s, sec.CalcDiscount(2.0, 2));

            // Leverage below 2 is floored at 2.
            sec.CalcDiscount(1.0, out dsc_l, out dsc_s);
            Assert.Equal(0.19, dsc_l, 10);
            Assert.Equal(0.21, dsc_s, 10);

            sec.CalcDiscount(4.0, out dsc_l, out dsc_s);
            Assert.Equal(0.1, dsc_l, 10);
            Assert.Equal(dsc_l, dsc_s);
            Assert.Equal(dsc_s, sec.CalcDiscount(4.0, 2));

            sec.strike = 1.5;
            // A strike of 1.5 is capped at 1.0 on both sides.
            sec.CalcDiscount(2.0, out dsc_l, out dsc_s);
            Assert.Equal(1.0, dsc_l);
            Assert.Equal(1.0, dsc_s);
            Assert.Equal(1.0, sec.CalcDiscount(2.0, 2));

            Security tms = Typed("CETS", "TMS");
            // For TMS with strike left at its default, leverage 4 gives 0.25 on both sides and
            // leverage 0.5 gives 1.0 for the short side.
            tms.CalcDiscount(4.0, out dsc_l, out dsc_s);
            Assert.Equal(0.25, dsc_l);
            Assert.Equal(0.25, dsc_s);
            Assert.Equal(1.0, tms.CalcDiscount(0.5, 2));
        }

        [Fact]
        public void BondPrice()
        {
            Security bond = Typed("EQ", "EQOB");
            bond.maturity = DateTime.Today.AddDays(365);
            Quote q = BondQuote(183);
            q.coupon_value = 10.0;
            // A maturity 365 days away, a coupon of 50 in 183 days with period 182, coupon_value
            // 10 and a 10% rate give 99.2212360 to six places.
            Assert.Equal(99.2212360, Security.calcBondPrice(bond, q, 10.0), 6);

            // An offer date and price take the place of maturity and face value.
            bond.maturity = DateTime.Today.AddDays(730);
            q = BondQuote(365);
            q.offer_date = DateTime.Today.AddDays(365);
            q.offer_price = 98.0;
            Assert.Equal(93.6363636, Security.calcBondPrice(bond, q, 10.0), 6);

            // A non-bond, or a coupon date in the past, yields NaN instead of a price.
            Assert.True(Double.IsNaN(Security.calcBondPrice(Typed("EQ", "XX"), q, 10.0)));
            Assert.True(Double.IsNaN(Security.calcBondPrice(bond, BondQuote(-1), 10.0)));
        }

        [Fact]
        public void BondYieldKoefDiff()
        {
            Security bond = Typed("EQ", "EQOB");
            bond.maturity = DateTime.Today.AddDays(365);
            // A bond maturing in 365 days with its next coupon in 183 days gives 889.4947313; a
            // non-bond, a past coupon date or a past maturity each give NaN.
            Assert.Equal(889.4947313, Security.calcBondYieldKoefDiff(bond, BondQuote(183)), 6);

            Assert.True(Double.IsNaN(Security.calcBondYieldKoefDiff(Typed("EQ", "XX"), BondQuote(183))));
            Assert.True(Double.IsNaN(Security.calcBondYieldKoefDiff(bond, BondQuote(-1))));
            bond.maturity = DateTime.Today.AddDays(-1);
            Assert.True(Double.IsNaN(Security.calcBondYieldKoefDiff(bond, BondQuote(183))));
        }

        [Fact]
        public void FormatGroupsThousandsWithSpaceAndSetDecimals()
        {
            Security sec = new Security();
            // Thousands are grouped with a space; with decimals at its default no fraction digits
            // appear, and decimals = 2 adds two after a period.
            Assert.Equal("1 234 567", 1234567.0.ToString("N", sec.Format));
            sec.decimals = 2;
            Assert.Equal("1 234 567.50", 1234567.5.ToString("N", sec.Format));
        }
    }
}
