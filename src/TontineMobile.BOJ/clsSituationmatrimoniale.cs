/*
 * Carries a marital-status code and its label as plain strings, together with the SL_ message
 * code, result and message fields.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Situation matrimoniale
    /// </summary>
    public class clsSituationmatrimoniale
    {
        #region Les Propriétés
        public string SM_CODESITUATIONMATRIMONIALE { get; set; }
        public string SM_LIBELLE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
