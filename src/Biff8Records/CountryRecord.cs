/*
 * Builds a four-byte record with code 140 holding two 16-bit country codes, one for the user
 * interface and one for regional settings. A zero argument means the value is taken from the
 * machine instead: the UI code from the current culture's language, and the regional code from the
 * current region, falling back to the language mapping. The culture is fetched once and reused for
 * both halves.
 */
using System;
using System.Text;
using Aspose.Cells;

namespace Biff8Records
{
    internal class CountryRecord: RecordBase
    {
        public CountryRecord(CountryCode uiCountry, CountryCode regionalCountry)
        {
            this.SetCode(140);
            this.SetLength(4);
            this.recordData = new byte[4];
            System.Globalization.CultureInfo cultureInfo = null;
            ushort num;
            if ((int)uiCountry == 0)
            {
                cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
                num = this.GetLanguageCountryCode(cultureInfo);
            }
            else
            {
                num = (ushort)uiCountry;
            }
            // With a length argument, Array.Copy puts the first two bytes of the ushort at offsets
            // 0–1; the second copy below fills offsets 2–3.
            System.Array.Copy((System.Array)System.BitConverter.GetBytes(num), (System.Array)this.recordData, 2);
            if ((int)regionalCountry == 0)
            {
                if (cultureInfo == null)
                {
                    cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
                }
                num = this.GetRegionCountryCode(System.Globalization.RegionInfo.CurrentRegion, cultureInfo);
            }
            else
            {
                num = (ushort)regionalCountry;
            }
            System.Array.Copy((System.Array)System.BitConverter.GetBytes(num), 0, (System.Array)this.recordData, 2, 2);
        }

        private ushort GetRegionCountryCode(System.Globalization.RegionInfo region, System.Globalization.CultureInfo culture)
        {
            ushort result;
            try
            {
                string threeLetterISORegionName = region.ThreeLetterISORegionName;
                string text = threeLetterISORegionName;
                // Only a region named BEL gets its own value, 32; every other region uses the
                // language mapping.
                if (text != null && text == "BEL")
                {
                    result = 32;
                    return result;
                }
                result = this.GetLanguageCountryCode(culture);
                return result;
            }
            catch
            {
                // Any exception while reading the region name also falls back to the language
                // mapping, so construction does not fail at this point.
                result = this.GetLanguageCountryCode(culture);
            }
            return result;
        }

        /// <summary>
        /// Maps the three-letter language name as follows: spa gives 34, deu gives 49, any of the
        /// four French codes gives 33, and anything else gives 1. For example, a German culture
        /// reports deu, so the result is 49.
        /// </summary>
        private ushort GetLanguageCountryCode(System.Globalization.CultureInfo culture)
        {
            string text = culture.ThreeLetterISOLanguageName;
            string text2 = text;
            if (text2 != null)
            {
                if (text2 == "spa")
                {
                    return 34;
                }
                if (text2 == "deu")
                {
                    return 49;
                }
                if (text2 == "fra" || text2 == "fre" || text2 == "frm" || text2 == "fro")
                {
                    return 33;
                }
            }
            return 1;
        }
    }
}
