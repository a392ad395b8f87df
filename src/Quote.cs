/*
 * Holds one bond quote as plain get/set properties over private fields, with no checks and no
 * derived values. Callers must fill in every figure that the bond calculations read.
 */
using System;

namespace PelteTra
{
    /// <summary>
    /// The market figures of a bond that Security.calcBondPrice and calcBondYieldKoefDiff read.
    /// coupon_period is the number of days from one coupon to the next.
    /// </summary>
    public class Quote
    {
        /// <summary>
        /// In the tests this is counted in days from today, and a date already past makes
        /// calcBondPrice and calcBondYieldKoefDiff return NaN.
        /// </summary>
        private DateTime _coupon_date;
        /// <summary>
        /// The second bond price test sets this together with offer_price and gets 93.6363636
        /// rather than the maturity-based figure.
        /// </summary>
        private DateTime _offer_date;
        private Double _coupon;
        private Double _coupon_value;
        private Double _offer_price;
        private Double _yield;
        private Int32 _coupon_period;

        public DateTime coupon_date
        {
            get { return _coupon_date; }
            set { _coupon_date = value; }
        }
        public DateTime offer_date
        {
            get { return _offer_date; }
            set { _offer_date = value; }
        }
        public Double coupon
        {
            get { return _coupon; }
            set { _coupon = value; }
        }
        public Double coupon_value
        {
            get { return _coupon_value; }
            set { _coupon_value = value; }
        }
        public Double offer_price
        {
            get { return _offer_price; }
            set { _offer_price = value; }
        }
        public Double yield
        {
            get { return _yield; }
            set { _yield = value; }
        }
        public Int32 coupon_period
        {
            get { return _coupon_period; }
            set { _coupon_period = value; }
        }
    }
}
