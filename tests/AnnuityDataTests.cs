/*
 * Checks that AnnuityData, given a sum, a month count and a rate string, fills a payment schedule
 * and loan totals when ReCalc runs. Each test builds the object through Bound, calls ReCalc, then
 * reads AnnuityParts and the totals. One test also records PropertyChanged names to check which
 * notifications fire and in what order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

namespace AnnuityCalc
{
    public class AnnuityDataTests
    {
        // Page's data as the binding holds it: fields set, PropertyChanged handled.
        static AnnuityData Bound(decimal summ, int months, string rate, List<string> changed)
        {
            var data = new AnnuityData() { Summ = summ, PeriodsCount = months, RateString = rate };
            // Subscribing after the initializer keeps any notifications from setting the fields
            // out of the list, so the list holds only what ReCalc raises.
            data.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            return data;
        }

        [Fact]
        public void CalculateFillsScheduleAndTotals()
        {
            var changed = new List<string>();
            var data = Bound(600000, 60, "16", changed);
            Assert.Equal(0m, data.FullSumm);
            Assert.Equal(0m, data.FullPercent);
            Assert.Equal(0m, data.PercentPercent);

            data.ReCalc();

            var parts = data.AnnuityParts.ToList();
            Assert.Equal(Enumerable.Range(1, 60), parts.Select(p => p.Number));
            Assert.All(parts, p => Assert.Equal(14590.83m, p.AP));
            // Interest 7890.41 plus principal 6700.42 adds up to the 14590.83 payment.
            Assert.Equal(7890.41m, parts[0].Percent);
            Assert.Equal(6700.42m, parts[0].Dolg);
            // 60 × 14590.83 = 875449.80; minus the 600000 sum gives 275449.80 interest, and
            // 275449.80 / 600000 is 45.908%, rounded to 45.91.
            Assert.Equal(875449.80m, data.FullSumm);
            Assert.Equal(275449.80m, data.FullPercent);
            Assert.Equal(45.91m, data.PercentPercent);
            Assert.Equal(new[] { "AnnuityParts", "FullSumm", "FullPercent", "PercentPercent" }, changed);
        }

        [Fact]
        public void ZeroRateOrZeroMonthsStillCalculate()
        {
            var data = Bound(120000, 12, "0", new List<string>());
            data.ReCalc();
            // With no interest, 120000 / 12 gives 10000 of principal each month.
            Assert.All(data.AnnuityParts, p => Assert.Equal((10000m, 0m, 10000m), (p.AP, p.Percent, p.Dolg)));
            Assert.Equal(120000m, data.FullSumm);
            Assert.Equal(0m, data.PercentPercent);

            foreach (var rate in new[] { "0", "16" })
            {
                // Zero months must give an empty schedule and zero total without throwing,
                // whatever the rate.
                data = Bound(120000, 0, rate, new List<string>());
                data.ReCalc();
                Assert.Empty(data.AnnuityParts);
                Assert.Equal(0m, data.FullSumm);
            }
        }

        [Fact]
        public void RateTakesPointOrCommaInAnyCulture()
        {
            var saved = CultureInfo.CurrentCulture;
            try
            {
                foreach (var culture in new[] { "en-US", "ru-RU" })
                {
                    CultureInfo.CurrentCulture = new CultureInfo(culture);
                    foreach (var rate in new[] { "12.5", "12,5" })
                    {
                        var data = Bound(100000, 12, rate, new List<string>());
                        data.ReCalc();
                        // 12 × 8908.29 = 106899.48, and it must match for either separator in
                        // either culture.
                        Assert.Equal(8908.29m, data.AnnuityParts.First().AP);
                        Assert.Equal(106899.48m, data.FullSumm);
                    }
                }
            }
            finally
            {
                // Restoring the culture keeps the change from leaking into other tests.
                CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void EmptyRateThrowsAndKeepsSchedule()
        {
            var data = Bound(600000, 60, "16", new List<string>());
            data.ReCalc();

            data.RateString = "";
            Assert.Throws<FormatException>(() => data.ReCalc());

            // The failed ReCalc must leave the earlier schedule and totals unchanged.
            Assert.Equal(60, data.AnnuityParts.Count());
            Assert.Equal(875449.80m, data.FullSumm);
        }
    }
}
