/*
 * Holds a legal form as a code and a label, plus the SL_ status strings; all five are strings that
 * start null.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Forme juridique
    /// </summary>
    public class clsFormejuridique
    {
        #region Les Propriétés
        public string FJ_CODEFORMEJURIDIQUE { get; set; }
        public string FJ_LIBELLE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
