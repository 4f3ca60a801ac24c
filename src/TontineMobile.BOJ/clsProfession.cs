/*
 * Holds a profession as a code and a label, plus the SL_ status strings; the deferred client
 * record carries a field with the same name, PF_CODEPROFESSION.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Profession
    /// </summary>
    public class clsProfession
    {
        #region Les Propriétés
        public string PF_CODEPROFESSION { get; set; }
        public string PF_LIBELLE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
