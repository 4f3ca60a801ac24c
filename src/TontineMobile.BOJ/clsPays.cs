/*
 * Holds a country's code, label and PY_CODEPOSTALE, plus the SL_ status strings; every property is
 * a string that starts null.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Pays
    /// </summary>
    public class clsPays
    {
        #region Les Propriétés
        public string PY_CODEPAYS { get; set; }
        public string PY_LIBELLE { get; set; }
        public string PY_CODEPOSTALE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
