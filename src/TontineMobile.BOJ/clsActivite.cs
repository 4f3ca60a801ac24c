/*
 * Carries an activity's code and label plus the SL_CODEMESSAGE, SL_RESULTAT and SL_MESSAGE strings
 * repeated across these classes; every property starts null.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Activite
    /// </summary>
    public class clsActivite
    {
        #region Les Propriétés
        public string AC_CODEACTIVITE { get; set; }
        public string AC_LIBELLE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
