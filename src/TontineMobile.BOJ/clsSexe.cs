/*
 * Carries a sex code and its label as strings, plus the three SL_ status fields found in these
 * data classes.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Sexe
    /// </summary>
    public class clsSexe
    {
        #region Les Propriétés
        public string SX_CODESEXE { get; set; }
        public string SX_LIBELLE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
