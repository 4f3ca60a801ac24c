using System;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// Journees de travail des agences
    /// </summary>
    public class clsJourneetravailWSBLL
    {
        //------------------------------------------------------------------------------
        //Nombre de journees ouvertes de l'agence OE_A a la date OE_J ("0" : journee non ouverte)
        //------------------------------------------------------------------------------
        public string pvgValeurScalaireRequeteCount2(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            return Convert.ToString(clsDonnee.pvgExecuterRequeteScalaire(
                "SELECT COUNT(*) FROM JOURNEETRAVAIL WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND JT_DATEJOURNEETRAVAIL = @JT_DATEJOURNEETRAVAIL AND JT_STATUT = 'O'",
                new object[] { "@AG_CODEAGENCE", "@JT_DATEJOURNEETRAVAIL" },
                new object[] { clsObjetEnvoi.OE_A, clsObjetEnvoi.OE_J.ToString("yyyy-MM-dd") }));
        }
    }
}
