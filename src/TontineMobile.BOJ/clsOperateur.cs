/*
 * Holds an operator's code, agency, point of sale and combined name, plus the SL_ status strings;
 * every property is a string that starts null.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Operateur (agent) d'une agence
    /// </summary>
    public class clsOperateur
    {
        #region Les Propriétés
        public string OP_CODEOPERATEUR { get; set; }
        public string AG_CODEAGENCE { get; set; }
        public string PV_CODEPOINTVENTE { get; set; }
        public string OP_NOMPRENOM { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
