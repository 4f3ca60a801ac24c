/*
 * Holds one value of an agency's parameter list, carrying the agency, the list code and VP_CODE
 * together with the label, sex code, amount, type, detail and value.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Valeur d'une liste de parametres d'une agence
    /// </summary>
    public class clsMicparametrelistevaleurtontine
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string PL_CODEPARAMETRELISTE { get; set; }
        public string VP_CODE { get; set; }
        public string VP_LIBELLE { get; set; }
        public string SX_CODESEXE { get; set; }
        /// <summary>
        /// VP_MONTANT and VP_VALEUR are strings, so any numeric use needs parsing first.
        /// </summary>
        public string VP_MONTANT { get; set; }
        public string VP_TYPEPARAMETRE { get; set; }
        public string VP_DETAIL { get; set; }
        public string VP_VALEUR { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
