using System;
using System.Globalization;

namespace WEB.WSTOOLS.clsDate
{
    /// <summary>
    /// Controles sur les dates
    /// </summary>
    public static class ClasseDate
    {
        //------------------------------------------------------------------------------
        //Vrai si la chaine est une date dans la culture courante (jj/mm/aaaa en fr-FR)
        //------------------------------------------------------------------------------
        public static bool pvgTestSiDate1(string vppDate)
        {
            DateTime vlpDate;
            return DateTime.TryParse(vppDate, CultureInfo.CurrentCulture, DateTimeStyles.None, out vlpDate);
        }
    }
}
