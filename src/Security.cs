/*
 * Holds one instrument's descriptive fields and derives from them, through SetType, a set of
 * category flags plus an effective point value and lot size. The amount-conversion and discount
 * methods read those derived values. SetType must run after the fields are filled; before that
 * every flag is false and the derived values are zero. Two static methods work on a bond and its
 * quote by discounting the coupon schedule and the redemption amount. One shared NumberFormatInfo
 * carries the display precision.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace PelteTra
{
    public class Security
    {
        public enum SecurityStatus
        {
            ACTIVE = 0,
            STOP = 1
        };

        private String _exchange_name;
        private String _currency_name;
        private String _security_type;
        private String _code;
        private String _tiker;
        private String _short_name;
        private String _latin_name;
        private SecurityStatus _status;
        private Boolean _marginal;
        private Single _lot_size;
        private Int64 _face_value;
        private DateTime _maturity;
        private Double _strike;
        private Double _punkt;
        private Double _step;
        private Double _leverageBuy;
        private Double _leverageSell;
        private Char _secTypeId = '\0';
        private Int32 _matrixid;
        private Int32 _parentid;
        private Int32 _groupid;
        private Int32 _fsInstTerm;
        private Double _discount;
        private Double _correlation;
        private Double _group_correlation;
        private Int32 _curr_base;
        private Int32 _curr_settl;
        private Int32 _id_source_settl;
        private Char _secGrp;

        /// <summary>
        /// The group separator is a space and decimal digits start at 0. decimals rewrites this
        /// same instance and Format hands it out, so callers holding it see later changes.
        /// </summary>
        private NumberFormatInfo m_Format;

        private Boolean m_IsBond = false;
        private Boolean m_IsForward = false;
        private Boolean m_IsFutures = false;
        private Boolean m_IsOption = false;
        private Boolean m_IsStock = false;
        private Boolean m_IsCETS = false;
        private Boolean m_IsTMS = false;
        /// <summary>
        /// Only SetTypeOld and SetTypeMatrix fill this and m_RealLotSize. ClearTypeFields does not
        /// reset them, but every branch of both methods assigns them.
        /// </summary>
        private Double m_RealPunkt;
        private Single m_RealLotSize;

        public Security()
        {
            m_Format = new NumberFormatInfo();
            m_Format.NumberGroupSeparator = " ";
            m_Format.NumberDecimalDigits = 0;
        }

        /// <summary>
        /// Returns NaN unless the security is flagged bond and both the next coupon date and
        /// maturity are today or later. It adds t·CF/rate^(t+1) for the redemption amount and for
        /// each coupon, with t in 365-day years and rate = 1 + yield/100. Each term is the size of
        /// the derivative of CF/rate^t with respect to rate.
        /// </summary>
        public static Double calcBondYieldKoefDiff(Security sec, Quote q)
        {
            if (!sec.m_IsBond)
                return Double.NaN;

            DateTime today = DateTime.Today;
            if (q.coupon_date < today || sec._maturity < today)
                return Double.NaN;

            Double coupon = q.coupon;
            Double nominal;
            // With an offer price set, the redemption amount is that percentage of face value:
            // 101.5 on a 1000 face gives 1015. Otherwise it is the full face value.
            if (q.offer_price > 0.0)
                nominal = q.offer_price * sec._face_value / 100.0;
            else
                nominal = sec._face_value;

            Double rate = q.yield / 100.0 + 1.0;

            Double daysToEnd;
            // A future offer date replaces maturity as the end of the cash-flow horizon.
            if (q.offer_date > today)
                daysToEnd = q.offer_date.Subtract(today).TotalDays;
            else
                daysToEnd = sec._maturity.Subtract(today).TotalDays;

            Double days = q.coupon_date.Subtract(today).TotalDays;
            Double years = daysToEnd / 365.0;
            Double result = years * nominal / Math.Pow(rate, years + 1.0);
            // Coupons count up to a quarter period past the horizon. Example: daysToEnd 400, next
            // coupon in 30 days, period 182 gives a limit of about 445. Terms at 30, 212 and 394
            // days are added, and 576 ends the loop.
            Double limit = q.coupon_period / 4 + daysToEnd;
            while (days <= limit)
            {
                Double couponYears = days / 365.0;
                result = couponYears * coupon / Math.Pow(rate, couponYears + 1.0) + result;
                days = q.coupon_period + days;
            }
            return result;
        }

        /// <summary>
        /// Returns a price as a percentage of face value for the given yield, or NaN for a non-bond
        /// or a next coupon date before today. The redemption amount and every coupon up to the
        /// horizon are discounted at (1 + yield/100) raised to their time in 365-day years.
        /// </summary>
        public static Double calcBondPrice(Security sec, Quote q, Double yield)
        {
            if (!sec.m_IsBond)
                return Double.NaN;

            DateTime today = DateTime.Today;
            if (q.coupon_date < today)
                return Double.NaN;

            Double coupon = q.coupon;
            Double nominal;
            if (q.offer_price > 0.0)
                nominal = q.offer_price * sec._face_value / 100.0;
            else
                nominal = sec._face_value;

            Double rate = yield / 100.0 + 1.0;

            Double daysToEnd;
            if (q.offer_date > today)
                daysToEnd = q.offer_date.Subtract(today).TotalDays;
            else
                daysToEnd = sec._maturity.Subtract(today).TotalDays;

            Double days = q.coupon_date.Subtract(today).TotalDays;
            // For example, yield 10 and 730 days divide the redemption amount by 1.1^2 = 1.21.
            Double price = nominal / Math.Pow(rate, daysToEnd / 365.0);
            Double limit = q.coupon_period / 4 + daysToEnd;
            while (days <= limit)
            {
                price = coupon / Math.Pow(rate, days / 365.0) + price;
                days = q.coupon_period + days;
            }
            // A discounted total of 1050, less a coupon_value of 20, on a 1000 face gives 103.
            return (price - q.coupon_value) / sec._face_value * 100.0;
        }

        /// <summary>
        /// U1 marshals the Boolean as one byte for unmanaged callers. The same attribute on the
        /// other predicates, and U2 on the char properties, fix their native widths.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsBond()
        {
            return m_IsBond;
        }

        public String exchange_name
        {
            get { return _exchange_name; }
            set { _exchange_name = value; }
        }

        public String currency_name
        {
            get { return _currency_name; }
            set { _currency_name = value; }
        }
        public String security_type
        {
            get { return _security_type; }
            set { _security_type = value; }
        }
        public String code
        {
            get { return _code; }
            set { _code = value; }
        }
        public String tiker
        {
            get { return _tiker; }
            set { _tiker = value; }
        }
        public String short_name
        {
            get { return _short_name; }
            set { _short_name = value; }
        }
        public String latin_name
        {
            get { return _latin_name; }
            set { _latin_name = value; }
        }
        public SecurityStatus status
        {
            get { return _status; }
            set { _status = value; }
        }
        public Boolean marginal
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return _marginal; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { _marginal = value; }
        }
        public Single lot_size
        {
            get { return _lot_size; }
            set { _lot_size = value; }
        }
        public Int64 face_value
        {
            get { return _face_value; }
            set { _face_value = value; }
        }
        public DateTime maturity
        {
            get { return _maturity; }
            set { _maturity = value; }
        }
        public Double strike
        {
            get { return _strike; }
            set { _strike = value; }
        }
        public Double punkt
        {
            get { return _punkt; }
            set { _punkt = value; }
        }
        public Double step
        {
            get { return _step; }
            set { _step = value; }
        }
        public Double leverageBuy
        {
            get { return _leverageBuy; }
            set { _leverageBuy = value; }
        }
        public Double leverageSell
        {
            get { return _leverageSell; }
            set { _leverageSell = value; }
        }
        public Char secTypeId
        {
            [return: MarshalAs(UnmanagedType.U2)]
            get { return _secTypeId; }
            [param: MarshalAs(UnmanagedType.U2)]
            set { _secTypeId = value; }
        }
        public Int32 matrixid
        {
            get { return _matrixid; }
            set { _matrixid = value; }
        }
        public Int32 parentid
        {
            get { return _parentid; }
            set { _parentid = value; }
        }
        public Int32 groupid
        {
            get { return _groupid; }
            set { _groupid = value; }
        }

        public Int32 fsInstTerm
        {
            get { return _fsInstTerm; }
            set { _fsInstTerm = value; }
        }
        public Double discount
        {
            get { return _discount; }
            set { _discount = value; }
        }

        public Double correlation
        {
            get { return _correlation; }
            set { _correlation = value; }
        }

        public Double group_correlation
        {
            get { return _group_correlation; }
            set { _group_correlation = value; }
        }

        public Int32 curr_base
        {
            get { return _curr_base; }
            set { _curr_base = value; }
        }

        public Int32 curr_settl
        {
            get { return _curr_settl; }
            set { _curr_settl = value; }
        }

        public Int32 id_source_settl
        {
            get { return _id_source_settl; }
            set { _id_source_settl = value; }
        }
        public Char secGrp
        {
            [return: MarshalAs(UnmanagedType.U2)]
            get { return _secGrp; }
            [param: MarshalAs(UnmanagedType.U2)]
            set { _secGrp = value; }
        }
        public int decimals
        {
            get { return this.m_Format.NumberDecimalDigits; }
            set { this.m_Format.NumberDecimalDigits = value; }
        }

        public IFormatProvider Format
        {
            get { return this.m_Format; }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean ISForward()
        {
            return m_IsForward;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsFutures()
        {
            return m_IsFutures;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsOption()
        {
            return m_IsOption;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsStock()
        {
            return m_IsStock;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean IsTMS()
        {
            return m_IsTMS;
        }

        public Single GetRealLotSize()
        {
            return m_RealLotSize;
        }

        public Double GetRealPunkt()
        {
            return m_RealPunkt;            
        }

        /// <summary>
        /// TMS is tested first because SetTypeOld also flags a TMS security as stock. With a lot of
        /// 100, 250 gives 2.5 for a stock or bond but 2 for TMS, since the cast truncates toward
        /// zero. Other types pass the amount through.
        /// </summary>
        public Double GetAmountFromPapers(Double amount)
        {
            if (m_IsTMS)
                return (Int32)(amount / this.lot_size);
            else if (m_IsStock || m_IsBond)
                return amount / this.lot_size;
            return amount;
        }
        /// <summary>
        /// Stocks and bonds multiply by lot_size. TMS, although also flagged stock, and all other
        /// types return the amount unchanged.
        /// </summary>
        public Double GetAmountFromLots(Double amount)
        {
            if (m_IsTMS)
                return amount;
            else if (m_IsStock || m_IsBond)
                return this.lot_size * amount;
            return amount;
        }

        /// <summary>
        /// Both outputs start at 1.0 and stay there when strike is outside (0, 1]. Otherwise
        /// leverage is floored at 2 and the exponent is 4/lev. Strike 0.5 at lev 2 gives dsc_l = 1
        /// - 0.5^2 = 0.75 and dsc_s = 1.5^2 - 1 = 1.25. At lev 4 or more, dsc_s copies dsc_l, which
        /// is 0.5 at lev 4.
        /// </summary>
        public void CalcDiscount(Double lev, out Double dsc_l, out Double dsc_s)
        {
            dsc_l = 1.0;
            dsc_s = 1.0;
            Double rate = this.strike;
            if (!m_IsCETS && !m_IsTMS)
            {
                if (rate > 0.0 && rate <= 1.0)
                {
                    Double exponent = 4.0 / Math.Max(2.0, lev);
                    dsc_l = 1.0 - Math.Pow(1.0 - rate, exponent);
                    if (Math.Max(2.0, lev) >= 4.0)
                        dsc_s = dsc_l;
                    else
                        dsc_s = Math.Pow(rate + 1.0, exponent) - 1.0;
                }
            }
            else
            {
                // CETS and TMS ignore strike and use the reciprocal of leverage floored at 1. Lev
                // 5 gives 0.2 on both sides, and lev 0.5 gives 1.
                Double disc = 1.0 / Math.Max(1.0, lev);
                dsc_l = disc;
                dsc_s = disc;
            }
        }

        /// <summary>
        /// A b_s of 2 selects the short value and any other value selects the long one. CETS and
        /// TMS return 1/max(1, lev) for either side.
        /// </summary>
        public Double CalcDiscount(Double lev, Int32 b_s)
        {
            Double dsc_l = 1.0;
            Double dsc_s = 1.0;
            Double rate = this.strike;
            Double lev2 = Math.Max(2.0, lev);
            if (!m_IsCETS && !m_IsTMS)
            {
                if (rate > 0.0 && rate <= 1.0)
                {
                    Double exponent = 4.0 / lev2;
                    dsc_l = 1.0 - Math.Pow(1.0 - rate, exponent);
                    if (lev2 >= 4.0)
                        dsc_s = dsc_l;
                    else
                        dsc_s = Math.Pow(rate + 1.0, exponent) - 1.0;
                }
                return b_s == 2 ? dsc_s : dsc_l;
            }
            else
            {
                return 1.0 / Math.Max(1.0, lev);
            }
        }

        public void SetType()
        {
            if (this._secTypeId != '\0')
                SetTypeMatrix();
            else
                SetTypeOld();
        }

        /// <summary>
        /// The bond test on security_type wins over any exchange name. Names are compared exactly
        /// and case-sensitively, so exchange_name must be non-null for non-bonds, and CETS also
        /// needs a non-null security_type. A name that matches no branch leaves every flag false,
        /// with point and lot size 1.
        /// </summary>
        private void SetTypeOld()
        {
            ClearTypeFields();

            if (IsBond(this))
            {
                this.m_IsBond = true;
                // Face value 1000 gives a point value of 10.
                this.m_RealPunkt = this.face_value * 0.01;
                this.m_RealLotSize = this.lot_size;
            }
            else if (this._exchange_name.Equals("EQ") || this._exchange_name.Equals("SPBEX"))
            {
                this.m_IsStock = true;
                this.m_RealPunkt = this._punkt;
                this.m_RealLotSize = this._lot_size;
            }
            else if (this._exchange_name.Equals("CETS"))
            {
                this.m_IsStock = true;
                this.m_IsCETS = true;

                if (this._security_type.Equals("TMS"))
                    this.m_IsTMS = true;

                this.m_RealPunkt = this._punkt;
                this.m_RealLotSize = this._lot_size;
            }
            else if (this._exchange_name.Equals("RTS_FUT") || this._exchange_name.Equals("CME"))
            {
                this.m_IsForward = true;
                this.m_IsFutures = this._security_type == "FUT" || this._security_type == "FFICSX";
                this.m_IsOption = this._security_type == "OPT" || this._security_type == "OPTM";
                // Point value per price step: punkt 12.5 with step 0.5 gives 25. Lot size is fixed
                // at 1.
                this.m_RealPunkt = this._punkt / this._step;
                this.m_RealLotSize = 1;
            }
            else if (this._exchange_name.Equals("CURRENEX"))
            {
                this.m_IsStock = true;
                this.m_RealPunkt = this.punkt;
                this.m_RealLotSize = this.lot_size;
            }
            else
            {
                this.m_RealPunkt = 1.0;
                this.m_RealLotSize = 1;
            }
        }

        /// <summary>
        /// Codes '1' and '2' set stock, '3' to '8' and 'C' set bond, and 'F' and 'O' set futures
        /// and option. Every other code falls back to SetTypeOld, which clears the flags again and
        /// classifies by exchange name.
        /// </summary>
        private void SetTypeMatrix()
        {
            ClearTypeFields();

            switch (this._secTypeId)
            {
                case '1':
                case '2':
                    m_IsStock = true;
                    m_RealPunkt = this.punkt;
                    m_RealLotSize = this.lot_size;
                    break;
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case 'C':
                    m_IsBond = true;
                    m_RealPunkt = this.face_value * 0.01;
                    m_RealLotSize = this.lot_size;
                    break;
                case '9':
                case ':':
                case ';':
                case '<':
                case '=':
                case '>':
                case '?':
                case 'A':
                case 'B':
                case 'D':
                case 'E':
                    SetTypeOld();
                    break;
                case 'F':
                    m_IsForward = true;
                    m_IsFutures = true;
                    m_RealPunkt = this.punkt / this.step;
                    m_RealLotSize = 1;
                    break;
                case 'O':
                    m_IsForward = true;
                    m_IsOption = true;
                    m_RealPunkt = this.punkt / this.step;
                    m_RealLotSize = 1;
                    break;
                case 'G':
                case 'H':
                case 'I':
                case 'J':
                case 'K':
                case 'L':
                case 'M':
                case 'N':
                case 'P':
                case 'Q':
                case 'R':
                case 'S':
                case 'T':
                    SetTypeOld();
                    break;
                default:
                    SetTypeOld();
                    break;
            }
        }


        /// <summary>
        /// Only the category flags are reset; the caller overwrites the real point and lot size.
        /// </summary>
        private void ClearTypeFields()
        {
            m_IsBond = false;
            m_IsForward = false;
            m_IsFutures = false;
            m_IsOption = false;
            m_IsStock = false;
            m_IsCETS = false;
            m_IsTMS = false;
        }


        /// <summary>
        /// True only for a four-character security_type that starts with EQ and ends in EU, US, NB,
        /// NO, OB, OS, OV or DB. EQOB passes, while EQOA and EQOBX fail, and a null or empty type
        /// gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static Boolean IsBond(Security sec)
        {
            if (!string.IsNullOrEmpty(sec.security_type) && sec.security_type.Length == 4 &&
                    sec.security_type[0] == 'E' &&
                    sec.security_type[1] == 'Q' &&
                    (
                        ((sec.security_type[2] == 'E') && (sec.security_type[3] == 'U')) ||
                        ((sec.security_type[2] == 'U') && (sec.security_type[3] == 'S')) ||
                        ((sec.security_type[2] == 'N') && ((sec.security_type[3] == 'B') || (sec.security_type[3] == 'O'))) ||
                        ((sec.security_type[2] == 'O') && ((sec.security_type[3] == 'B') || (sec.security_type[3] == 'S') || (sec.security_type[3] == 'V'))) ||
                        ((sec.security_type[2] == 'D') && (sec.security_type[3] == 'B'))
                    )
                )
                return true;
            return false;
        }

    }
}
