/*
 * Computes an annuity loan schedule. ReCalc reads the sum, the period count and the annual
 * percentage rate, builds one AnnuityPart row per period into a private list, then raises
 * PropertyChanged so that bindings reread the rows and the totals. FullSumm, FullPercent and
 * PercentPercent derive their values from that list on each read, so they reflect only the latest
 * ReCalc.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace AnnuityCalc
{
    public class AnnuityData : INotifyPropertyChanged
    {
        const int DaysPerYear = 365;
        const int DaysPerMonth = 30;

        public decimal Summ { set; get; }
        public int PeriodsCount { set; get; }
        public string RateString { set; get; }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        internal void ReCalc()
        {
            string RateTmp = RateString.Replace('.', ',').Replace(",", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
            double Rate = Convert.ToDouble(RateTmp);
            decimal ResidueSumm = Summ;
            double MonthlyRate = Rate / 12 / 100;
            double MonthlyRatePow = Math.Pow(1 + MonthlyRate, PeriodsCount);
            // Zero periods give 0. A zero rate splits the sum evenly, so 1200 over 12 periods
            // gives 1/12 and a payment of 100.
            double Coefficient = PeriodsCount == 0 ? 0 : MonthlyRate == 0 ? 1.0 / PeriodsCount : MonthlyRate * MonthlyRatePow / (MonthlyRatePow - 1);
            decimal AnnuityPayment = Math.Round(Summ * Convert.ToDecimal(Coefficient), 2);
            decimal ValuePercent = 0;
            decimal ValueDolg = 0;

            _parts = new List<AnnuityPart>(PeriodsCount);
            for (int i = 0; i < PeriodsCount; i++)
            {
                // Interest is charged on the remaining balance for 30 of 365 days, so 100000 at 12
                // gives 12000 / 365 * 30 = 986.30.
                ValuePercent = Math.Round(Convert.ToDecimal(Convert.ToDouble(ResidueSumm) / 100 * Rate / DaysPerYear * DaysPerMonth), 2);
                ValueDolg = AnnuityPayment - ValuePercent;
                ResidueSumm = ResidueSumm - ValueDolg;
                _parts.Add(new AnnuityPart()
                {
                    Number = i + 1,
                    AP = AnnuityPayment,
                    Percent = ValuePercent,
                    Dolg = ValueDolg
                });

            }

            // Raised after _parts has been replaced, so bound views reread the rows and all three
            // totals.
            PropertyChanged(this, new PropertyChangedEventArgs("AnnuityParts"));
            PropertyChanged(this, new PropertyChangedEventArgs("FullSumm"));
            PropertyChanged(this, new PropertyChangedEventArgs("FullPercent"));
            PropertyChanged(this, new PropertyChangedEventArgs("PercentPercent"));


        }

        private IList<AnnuityPart> _parts = new List<AnnuityPart>();

        #region Results

        public decimal FullSumm
        {
            get
            {
                return Math.Round(_parts.Sum(c => c.AP), 2);
            }
        }

        public decimal FullPercent
        {
            get
            {
                // This is the amount paid above the principal, and it is 0 when no rows exist.
                return Math.Round(FullSumm > 0 ? FullSumm - Summ : 0, 2);
            }
        }

        public decimal PercentPercent
        {
            get
            {
                if (FullSumm > 0) return Math.Round(FullSumm * 100 / Summ - 100, 2);
                else return 0;
            }
        }

        #endregion

        public IEnumerable<AnnuityPart> AnnuityParts
        {
            get
            {
                return _parts;
            }
        }
        #endregion
    }

    public class AnnuityPart
    {
        public int Number
        {
            set; get;
        }

        public decimal AP { set; get; }
        public decimal Percent { set; get; }
        public decimal Dolg { set; get; }
    }
}
